/*
 * Tallies gold and water taken in one battle; Init zeroes both.
 */
#region Using


using UnityEngine;

#endregion

public class ModelRecord : Core.MVC.Model
{
	#region Fields

	private int selfGold;

	private int selfWater;
	#endregion
	#region Constructors

	public ModelRecord()
	{

	}

	#endregion
	#region Properties



	public int selfCurGold
	{
		get
		{
			return selfGold;
		}
	}

	public int selfCurWater
	{
		get
		{
			return selfWater;
		}
	}

	public void Init()
	{
		selfGold = 0;
		selfWater = 0;
	}

	#endregion

	#region Members

	/// <summary>
	/// Zero is ignored; any other amount, including a negative one, is added, and the new total is
	/// sent with SelfGoldChange.
	/// </summary>
	public void RobGold(int gold)
	{
		if (gold == 0)
		{
			return;
		}

		this.selfGold += gold;
		Refresh(RecordEvents.SelfGoldChange, new object[] { selfGold });
	}

	/// <summary>
	/// Same as RobGold, but no event is raised.
	/// </summary>
	public void RobWater(int water)
	{
		if (water == 0 )
		{
			return;
		}

		this.selfWater += water;
	}
	#endregion
}
