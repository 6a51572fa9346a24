/*
 * Holds one thrown missile's data, loaded from its template row by id: damage, blast shape, effect
 * handler, kind and prefab paths. The launch point is fixed and the target has z dropped. The view
 * reads Start and Dist to fly it.
 */
#region Using

using UnityEngine;

#endregion

public class ModelMissile : Core.MVC.Model
{
	#region Enumes

	/// <summary>
	/// Matched to the template's MissileKind by value: 0 Begin, 1 Attack, 2 Frozen.
	/// </summary>
	public enum MissileType
	{
        MT_Begin,
        MT_Attack,
		MT_Frozen
	}

	#endregion
	#region Fields
    public int AttackRadius;
    public int AttackValue;
    public int HandlerId;

	public int BombForce;

	// Half extents of the cross-shaped hit, used when the blast radius is 0.
	public int ExplodeWidth;
	public int ExplodeHeight;

	private string strMissileName;
	#endregion
	#region Constructors

	public ModelMissile()
	{

	}

	#endregion
	#region Properties
	public string MissileName
	{
		get
		{
			return "Missile/Prefab/" + strMissileName;
		}
	}

	public string MissileEffectName
	{
		get
		{
			return "Missile/Prefab/" + strMissileName + "Effect";
		}
	}

	#endregion

	#region Members
    public void Init(string missileId,Vector3 dist)
    {
        startPos = new Vector3(12.08f,1.45f);
		// Only x and y of the target are kept; z is reset to 0.
		this.dist = new Vector3(dist.x, dist.y);
        TemplateMissile missileTemplate = CsvManager.Instance.GetData<TemplateMissile>(missileId);
		strMissileName = missileTemplate.strName;
		AttackRadius = missileTemplate.Demage_range;
		AttackValue = missileTemplate.Demage_num;
		HandlerId = missileTemplate.attackEffect;
		BombForce = missileTemplate.missileBomb;
		// A MissileKind outside 0 to 2 still casts, giving an unnamed enum value.
		missileType = (MissileType)missileTemplate.MissileKind;
		effectTime = missileTemplate.effectTime;
		ExplodeWidth = missileTemplate.ExplodeWidth;
		ExplodeHeight = missileTemplate.ExplodeHeight;
    }

    public Vector3 Start
    {
        get
        {
            return startPos;
        }
    }

    public Vector3 Dist
    {
        get
        {
            return dist;
        }
    }

    private Vector3 startPos;
    private Vector3 dist;

    public MissileType missileType;

    public float effectTime;

	#endregion
}
