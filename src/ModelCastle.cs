/*
 * Builds and tracks one battlefield's enemy castle from its map table row, keyed by the
 * battlefield name. Init parses the map's parallel id and position lists into rooms, defenses and
 * defending units, and parses the star and win reward strings into type, id and count triples.
 * During battle, CoreDestory counts destroyed structures for DestoryProgress and kills all
 * defenders when the core falls. After battle, GetStarReward and GetWinReward pay rewards into
 * PlayerPrefs and into rewardInfo, which holds the totals for this battle.
 */
#region Using

using System.Collections.Generic;

using UnityEngine;

#endregion

public class ModelCastle : Core.MVC.Model
{
	#region Structes

	/// <summary>
	/// Per-battle reward totals; the two dictionaries map an item id to the amount granted so far.
	/// </summary>
	public struct RewardInfo
	{
		public Dictionary<int, int> rewardMilitary;
		public Dictionary<int, int> rewardProp;
		public int rewardDiamond;
		public int rewardCrestone;
	}

	/// <summary>
	/// One reward triple parsed from a map string: type picks the branch in GetReward, and id and
	/// count are read by that branch.
	/// </summary>
	public struct StarReward
	{
		public int type;
		public int id;
		public int count;
	}

	#endregion

	#region Fields

	public List<ModelRoom> rooms;
	public List<ModelDefense> defenses;
	public List<ModelUnit> militarys;

	private int coreCount;
	private int curCoreDestoryCount;
	private TemplateCastleMap castleMap;
	/// <summary>
	/// Per-id count of destroyed structures for this battle only; the per-id PlayerPrefs counter is
	/// kept separately in CoreDestory.
	/// </summary>
	private Dictionary<string, int> dicCastleDestoryCount;
	private bool coreIsDestoryed;

	public RewardInfo rewardInfo;

	/// <summary>
	/// Column offset added to every map x position, so map x 3 becomes grid column 8.
	/// </summary>
	private int initCount = 5;

	/// <summary>
	/// One reward list per star tier (index 0 to 2); a slot stays null when that tier's map string
	/// is empty.
	/// </summary>
	public List<StarReward>[] dicStarReward = new List<StarReward>[3];

	public List<StarReward> lstBonuReward = new List<StarReward>();

	#endregion

	#region Constructors

	/// <summary> Initializes a new instance of the <see cref="ModelCastle"/> class. </summary>
	public ModelCastle()
	{
	}

	#endregion

	#region Members

	/// <summary> Inits the castle of the given battlefield. </summary>
	/// <param name="curBattlefield"></param>
	public void Init(string curBattlefield)
	{
		rooms = new List<ModelRoom>();
		defenses = new List<ModelDefense>();
		dicCastleDestoryCount = new Dictionary<string, int>();
		rewardInfo = new RewardInfo();
		rewardInfo.rewardMilitary = new Dictionary<int, int>();
		rewardInfo.rewardProp = new Dictionary<int, int>();
		militarys = new List<ModelUnit>();

		// Reads the map row on every call and resets all lists, so calling Init again starts a
		// fresh castle.
		castleMap = CsvManager.Instance.GetData<TemplateCastleMap>(curBattlefield);
        
		string[] roomsId = castleMap.strRoomsId.ToStringArray();
		int[] roomsPosx = castleMap.strRoomsPosX.ToIntArray();
		int[] roomsPosy = castleMap.strRoomsPosY.ToIntArray();

		// The three arrays are read in parallel by index, so the id, x and y lists must have the
		// same length.
		for (int i = 0; i < roomsId.Length; i++)
		{
			string roomData = roomsId[i];
			int posX = roomsPosx[i];
			int posY = roomsPosy[i];

			// The checks run in this order, so an id matching none of them creates nothing.
			if (int.Parse(roomData).IsNormalRoom())
			{
				ModelRoom room = new ModelRoom();
				room.Init(castleMap.coreId, roomData, posX + initCount, posY);
				rooms.Add(room);
			}
			else if (int.Parse(roomData).IsDefenseRoom())
			{
				ModelDefense defense = new ModelDefense();
				defense.Init(castleMap.coreId, roomData, posX + initCount, posY);
				defenses.Add(defense);
			}
			else if (int.Parse(roomData).IsDefenseMilitary())
			{
				ModelUnit unit = new ModelUnit();
				unit.Init(roomData, ModelGrid.PointToPos(posX + initCount, posY));
				militarys.Add(unit);
			}
		}

		// Only rooms and defenses count toward progress; defending units are left out of the
		// denominator.
		coreCount = defenses.Count + rooms.Count;

        //达标评星
		if (castleMap.starReward1 != string.Empty)
		{
			FillRewardInfo(0, castleMap.starReward1);
		}

		if (castleMap.starReward2 != string.Empty)
		{
			FillRewardInfo(1, castleMap.starReward2);
		}

		if (castleMap.starReward3 != string.Empty)
		{
			FillRewardInfo(2, castleMap.starReward3);
		}

        //聚宝盆
        if (castleMap.winReward != string.Empty)
        {
            int[] rewardInfos = castleMap.winReward.ToIntArray();

            StarReward reward;
            reward = new StarReward();
            // The i + 2 bound drops a trailing incomplete group: "1,50,0,3" yields one reward
            // (1,50,0) and ignores 3. Because StarReward is a struct, each Add stores a copy, so
            // reusing one variable is fine.
            for (int i = 0; i + 2 < rewardInfos.Length; i += 3)
            {
                reward.type = rewardInfos[i];
                reward.id = rewardInfos[i + 1];
                reward.count = rewardInfos[i + 2];
                lstBonuReward.Add(reward);
            }
        }
	}

	private void FillRewardInfo(int index, string strReward)
	{
		// Replaces any earlier list for this tier.
		dicStarReward[index] = new List<StarReward>();

		StarReward reward;
		reward = new StarReward();

		int[] rewardInfos = strReward.ToIntArray();

		for (int i = 0; i + 2 < rewardInfos.Length; i += 3)
		{
			reward.type = rewardInfos[i];
			reward.id = rewardInfos[i + 1];
			reward.count = rewardInfos[i + 2];
			dicStarReward[index].Add(reward);
		}
	}

	/// <summary>
	/// Called once per destroyed structure. The counters are updated before the early return, so
	/// they keep counting after the core is gone, but the PlayerPrefs counter only grows up to and
	/// including the call that destroys the core.
	/// </summary>
	public void CoreDestory(string id, BuildingTypes roomType)
	{
		curCoreDestoryCount += 1;

		if (!dicCastleDestoryCount.ContainsKey(id))
		{
			dicCastleDestoryCount.Add(id, 1);
		}
		else
		{
			dicCastleDestoryCount[id]++;
		}

		if (coreIsDestoryed)
		{
			return;
		}
		// The first time the core falls, every living defender takes 10000 damage.
		if (roomType == BuildingTypes.RoomCore)
		{
			foreach (ModelUnit unit in militarys)
			{
				if (!unit.IsLife)
				{
					continue;
				}

				unit.GetAttack(10000);
			}
		}

		coreIsDestoryed = roomType == BuildingTypes.RoomCore;
        PlayerPrefs.SetInt(id, PlayerPrefs.GetInt(id, 0) + 1);
	}

    public float DestoryProgress
    {
        get
        {
            // Float division: 3 of 12 gives 0.25. If coreCount is 0, this gives positive infinity,
            // or NaN when nothing has been counted yet.
            return curCoreDestoryCount * 1.0f / coreCount;
        }
    }

    public bool IsCoreDestoryed
    {
        get
        {
            return coreIsDestoryed;
        }
    }

	/// <summary> Gets the castles number destory count. </summary>
	/// <param name="block"> The block. </param>
	/// <returns> The castles number destory count. </returns>
	public int GetCastleDestoryCount(string block)
	{
		// Unknown ids give 0.
		if (dicCastleDestoryCount.ContainsKey(block))
		{
			return dicCastleDestoryCount[block];
		}
		return 0;
	}

	/// <summary>
	/// Grants only the tiers newly reached: moving from 1 star to 3 pays tiers 2 and 3 (indexes 1
	/// and 2). The loop stops at 3, and nothing is paid when num is 0 or below, or not above
	/// curStarNum.
	/// </summary>
	public void GetStarReward(int curStarNum,int num)
	{
        if (num <= 0 || curStarNum >= num)
		{
			return;
		}

        for (int i = curStarNum; i < 3 && i < num; i++)
		{
			if (dicStarReward[i] == null)
			{
				continue;
			}
			foreach (StarReward starReward in dicStarReward[i])
			{
				GetReward(starReward.type, starReward.id, starReward.count);
			}
		}
	}

    public void GetWinReward()
    {
        foreach (StarReward reward in lstBonuReward)
        {
            GetReward(reward.type, reward.id, reward.count);
        }
    }

	private void GetReward(int rewardType, int rewardId, int rewardCount)
	{
        // Type 1 adds the id field as the diamond amount to the diamond item's PlayerPrefs entry
        // and raises DiamondChange. Types 2 and 3 add count to the item's own PlayerPrefs key and
        // to the matching total. Type 4 only updates the in-memory total. Type 5 adds the id field
        // to rewardCrestone and to the max stamina entry. Other types do nothing.
        switch (rewardType)
        {
            case 1:
                int diamondId = (int)ShopItemID.ShopItem_Diamond;
                rewardInfo.rewardDiamond += rewardId;
                PlayerPrefs.SetInt(diamondId.ToString(), PlayerPrefs.GetInt(diamondId.ToString(), 0) + rewardId);
                Core.MVC.NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[] { rewardId, true, diamondId, rewardId});
                break;
            case 2:
                PlayerPrefs.SetInt(rewardId.ToString(), PlayerPrefs.GetInt(rewardId.ToString(), 0) + rewardCount);
                if (rewardInfo.rewardMilitary.ContainsKey(rewardId))
                {
                    rewardInfo.rewardMilitary[rewardId] += rewardCount;
                }
                else
                {
                    rewardInfo.rewardMilitary.Add(rewardId, rewardCount);
                }
                break;
            case 3:
                PlayerPrefs.SetInt(rewardId.ToString(), PlayerPrefs.GetInt(rewardId.ToString(), 0) + rewardCount);
                if (rewardInfo.rewardProp.ContainsKey(rewardId))
                {
                    rewardInfo.rewardProp[rewardId] += rewardCount;
                }
                else
                {
                    rewardInfo.rewardProp.Add(rewardId, rewardCount);
                }
                break;
            case 4:
                //银晶币
                rewardInfo.rewardCrestone += rewardId;
                break;
            case 5:
                int maxStaminaId = (int)ShopItemID.ShopItem_MaxStamina;
                rewardInfo.rewardCrestone += rewardId;
                PlayerPrefs.SetInt(maxStaminaId.ToString(), PlayerPrefs.GetInt(maxStaminaId.ToString(), 0) + rewardId);
                break;
        }
	}

    public string UnlockMilitary()
    {
        return castleMap.sealMilitary;
    }

    /// <summary>
    /// Returns the first defender whose numeric Name is a defending-unit id, or 0 if none matches;
    /// int.Parse throws if a Name is not numeric.
    /// </summary>
    public int GetBossId()
    {
        foreach (var item in militarys)
        {
            if (int.Parse(item.Name).IsDefenseMilitary())
            {
                return int.Parse(item.Name);
            }
        }
        return 0;
    }

    public bool IsStrategy()
    {
        return castleMap.Strategy > 0;
    }
	#endregion
}
