#region Using

using UnityEngine;

#endregion

/// <summary>
/// Counts live units and missiles in flight so the battle can tell when the attacker has nothing
/// left.
/// </summary>
public class ModelMilitary : Core.MVC.Model
{
	#region Fields
    //计算战车的个数
	private int unitCount;

    //飞地个数(出去的和没有回去的算在里面)
    private int lastMissileCount;

	#endregion

	#region Constructors

	/// <summary> Initializes a new instance of the <see cref="ModelMilitary"/> class. </summary>
	public ModelMilitary()
	{
	}
	#endregion

	#region Properties

	/// <summary> Gets the state of the battlefield. </summary>
	/// <value> The state of the battlefield.</value>
	public bool EmptyMilitary
	{
		get
		{
			return unitCount <= 0 && lastMissileCount <= 0;
		}
	}

	#endregion

	#region Members


    /// <summary> Resets the unit and missile counts. </summary>
    public void Init()
    {
        unitCount = 0;
        lastMissileCount = 0;
    }

	/// <summary>
	/// Stock is checked before creation but taken only after creation succeeds, so an out-of-range
	/// throw costs nothing.
	/// </summary>
	public bool CreateMilitary(int typeId, Vector3 dist)
	{
		if (!ModelBattlefield.Instance.modelInventory.CanUseInventory(typeId))
		{
			return false;
		}

		bool createSuccess = false;
        if (typeId.IsMilitary())
        {
            createSuccess = CreateUnit(typeId, dist);
        }
        else if (typeId.IsMissile())
        {
            createSuccess = CreateMissile(typeId, dist);
        }
        else if (typeId.IsProp())
        {
            createSuccess = CreateMagic(typeId, dist);
        }

		if (createSuccess)
		{
			ModelBattlefield.Instance.modelInventory.UseInventory(typeId);
		}
		return createSuccess;
	}

	/// <summary> Creates a unit actor. </summary>
	/// <param name="typeId"> The type identifier.</param>
	/// <param name="target"> Target for the.</param>
	/// <returns> true if it succeeds, false if it fails.</returns>
	public bool CreateUnit(int typeId, Vector3 target)
	{
		unitCount++;
		// Evaluated as -2 + ((0.5 * unitCount) % 4), spreading units in depth; for example, unit 3
		// gives z = -0.5.
		target.z = -2 + 0.5f * unitCount % 4;

		ModelUnit unit = new ModelUnit();
		unit.Init(typeId.ToString(), target);

		Refresh(MilitaryEvents.CreateUnit, new object[] { unit });
		return true;
	}

	/// <summary> Creates a missile actor. </summary>
    /// <param name="missileId"></param>
    /// <param name="dist"></param>
	/// <returns> true if it succeeds, false if it fails.</returns>
	public bool CreateMissile(int missileId, Vector3 dist)
	{
		if (!CanThrow(dist))
		{
			return false;
		}

		ModelMissile modelMissile = new ModelMissile();
        modelMissile.Init(missileId.ToString(), dist);
		lastMissileCount++;
		Refresh(MilitaryEvents.CreateMissile, new object[] { modelMissile });
		return true;
	}

    private bool CreateMagic(int propId,Vector3 dist)
    {
        EffectProp castleProp = CsvDoubleKeyManager.Instance.GetData<EffectProp>(propId, PlayerPrefs.GetInt(propId.ToString(), 1));

        string[] types = castleProp.closeEffect.Split(';');
        int type = int.Parse(types[0]);
        // Only effect type 3 is thrown, so only it needs the reach check.
        if (type == 3)
        {
            if (!CanThrow(dist))
            {
                return false;
            }
        }
        ModelMagic modelMagic = new ModelMagic();
        modelMagic.Init(propId,dist);
        Refresh(MilitaryEvents.CreateMagic, new object[] { modelMagic });
        return true;
    }

    ///计算飞行速度是否在飞机范围
    private bool CanThrow(Vector3 dist)
    {
        Vector3 sum = dist - new Vector3(12.08f, 1.45f);
        float g = -Physics.gravity.y;
        float maxHeight = 30.0f;
        // Solves the launch for the target offset under gravity with a height term of 30; if the
        // target is out of reach the square root is negative and the result is NaN.
        float hh = (2.0f * sum.y + g * ((2.0f * (maxHeight * maxHeight - sum.y * g - Mathf.Sqrt((sum.y * g - maxHeight * maxHeight) * (sum.y * g - maxHeight * maxHeight) - g * g * (sum.x * sum.x + sum.y * sum.y)))) / (g * g))) / (2.0f * sum.x);
        // The NaN test compares text, because NaN never equals itself under ==.
        if (hh.ToString() == float.NaN.ToString())
        {
            UIManager.GetInstance().ShowErrorMessage("超出投射范围");
            return false;
        }
        return true;
    }

    /// <summary> Unit get attack. </summary>
    /// <param name="modelUnit"> The model unit.</param>
    /// <param name="attackValue"> The attack value.</param>
    public void UnitGetAttack(ModelUnit modelUnit, int attackValue)
    {
        if (modelUnit == null || !modelUnit.IsLife)
        {
            return;
        }
		modelUnit.GetAttack(attackValue);

		// The unit count drops only when this hit kills the unit, so it is never decremented
		// twice.
		if (!modelUnit.IsLife)
		{
			unitCount--;
			RaiseEvent(EventTypes.MilitaryDie, new object[]{ modelUnit.Name});
			if (EmptyMilitary)
			{
				RaiseEvent(EventTypes.AttackItemClear);
			}
		}
    }

    public void UnitAddAttack(ModelUnit modelUnit, int percent, float time)
    {
		if (modelUnit == null || !modelUnit.IsLife)
		{
			return;
		}
        modelUnit.AddAttack(percent, time);
    }

    /// <summary> Unit blood return. </summary>
    /// <param name="modelUnit"> The model unit.</param>
    /// <param name="addBlood"> The add blood.</param>
    public void UnitBloodReturn(ModelUnit modelUnit, int addBlood)
    {
		if (modelUnit == null || !modelUnit.IsLife)
		{
			return;
		}
        modelUnit.AddBlood(addBlood);
    }

    public void UnitRepel(ModelUnit modelUnit, float distance, int forward)
    {
        if (!modelUnit.IsLife)
        {
            return;
        }
        modelUnit.Repel(distance, forward);
    }

    public void SubAttackSpeed(ModelUnit modelUnit, int percent, float time)
    {
        if (!modelUnit.IsLife)
        {
            return;
        }

        modelUnit.SubAttackSpeed(percent, time);
    }

    public void StopMove(ModelUnit modelUnit, float time)
    {
        if (!modelUnit.IsLife)
        {
            return;
        }

        modelUnit.StopMove(time);
    }

	/// <summary> Curmissile explode. </summary>
	public void MissileExplode()
	{
		// Called once for each missile that lands; AttackItemClear fires when no units or missiles
		// remain.
		lastMissileCount--;

		if (EmptyMilitary)
		{
			RaiseEvent(EventTypes.AttackItemClear);
		}
	}

    /// <summary> Gets the number of units. </summary>
    /// <returns> The number of units.</returns>
    public int UnitCount()
    {
        return unitCount;
    }
	#endregion
}
