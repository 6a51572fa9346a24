/*
 * Holds a cast spell's data, taken from the prop's effect row at the level saved in PlayerPrefs.
 * The data includes a fixed launch point, a target without z, the effect prefab paths, and the
 * timing and range values the view reads.
 */
#region Using

using UnityEngine;

#endregion

public class ModelMagic : Core.MVC.Model
{
    private Vector3 startPos;
    private Vector3 dist;
    private string effectName;
    private float magicTime;
    private int magicId;
	
    private EffectProp effectProp;

    // Radius the spell reaches around its target.
    public int attack_range;
	#region Constructors

	public ModelMagic()
	{
	}
	#endregion

	#region Properties

	public string strMagicName
	{
		get
		{
			return "Magic/prefab/" + effectName;
		}
	}

    public string strMagicEffectName
    {
        get
        {
            return "Magic/prefab/" + effectName + "Effect";
        }
    }
	#endregion
	#region Members
    /// <summary> Inits the magic of the given prop at the given target. </summary>
    /// <param name="missileId"></param>
    /// <param name="dist"></param>
    public void Init(int missileId, Vector3 dist)
    {
        // Same fixed launch point as missiles and the throw range check.
        startPos = new Vector3(12.08f, 1.45f);
        this.dist = new Vector3(dist.x, dist.y);
        effectProp = CsvDoubleKeyManager.Instance.GetData<EffectProp>(missileId, PlayerPrefs.GetInt(missileId.ToString(), 1));
        effectName = effectProp.propName;
        // The spell duration reuses the prop's cdTime, and attack_range is copied from
        // buildingDamage.
        magicTime = effectProp.cdTime;
        magicId = effectProp.effectType;
        attack_range = effectProp.buildingDamage;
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

    public float MagicTime
    {
        get
        {
            return magicTime;
        }
    }

    public int MagicId
    {
        get
        {
            return magicId;
        }
    }

    public EffectProp CastleProp
    {
        get
        {
            return effectProp;
        }
    }
	#endregion
}
