#region Using

using System.Collections.Generic;

#endregion

/// <summary>
/// Outcome of the battle being played: won once the core has fallen, the rewards the castle map
/// grants for it, the gold robbed and the gold paid for props during the battle.
/// </summary>
public class ModelBattle : Core.MVC.Model
{
	#region Structes

	public class Reward
	{
		// Diamonds granted.
		public int diamond;
		// Gold robbed from the castle.
		public int robbedGold;
		// Materials 50002-50004 by id.
		public Dictionary<int, int> dctMat = new Dictionary<int, int>();
		// The other items (missiles, props) by id.
		public Dictionary<int, int> dctLevelRewardItem = new Dictionary<int, int>();
	}

	#endregion

	#region Fields

	public Reward reward = new Reward();

	// Gold paid for props during this battle.
	public int costGold;

	#endregion

	#region Members

	public bool CastleWin
	{
		get
		{
			return ModelBattlefield.Instance.modelCastle.IsCoreDestoryed;
		}
	}

	public void GetStarReward(int curStarNum, int num)
	{
		ModelBattlefield.Instance.modelCastle.GetStarReward(curStarNum, num);
		FillReward();
	}

	public void GetWinReward()
	{
		ModelBattlefield.Instance.modelCastle.GetWinReward();
		FillReward();
	}

	/// <summary> Rebuilds the reward from what ModelCastle has granted so far and the gold robbed. </summary>
	private void FillReward()
	{
		ModelCastle.RewardInfo info = ModelBattlefield.Instance.modelCastle.rewardInfo;
		reward = new Reward();
		reward.diamond = info.rewardDiamond;
		reward.robbedGold = ModelBattlefield.Instance.modelRecord.selfCurGold;
		foreach (KeyValuePair<int, int> pair in info.rewardProp)
		{
			if (pair.Key >= 50002 && pair.Key <= 50004)
			{
				reward.dctMat.Add(pair.Key, pair.Value);
			}
			else if (pair.Key != 50001)
			{
				reward.dctLevelRewardItem.Add(pair.Key, pair.Value);
			}
		}
	}

	#endregion
}
