/*
 * Tracks what the player may spend in one battlefield: troops, missiles and props, with counts
 * read from the map row. Init loads the troop, prop and missile lists from "id,count" pairs.
 * CanUseInventory decides whether an id may be spent, and UseInventory then spends it. Missiles
 * use free map stock first and then the player's stock in PlayerPrefs. Props use free uses first
 * and then gold at rising prices, and each use starts a cooldown. Troops come only from the map
 * list.
 */
#region Using

using System.Collections.Generic;

using UnityEngine;

#endregion

public class ModelInventory : Core.MVC.Model
{
	#region Fields

	/// <summary>
	/// Troops left to deploy, by id.
	/// </summary>
	public Dictionary<int, int> _inventoryCount;

	private Dictionary<int, string> dicInventoryIconName;

	/// <summary>
	/// Free uses left for each prop; an id missing from this map means the prop is not offered
	/// here.
	/// </summary>
	private Dictionary<int, int> dicInventoryUseCount;

	private Dictionary<int, string> dicInventoryDiscription;

	private Dictionary<int, int> dicMissileCount;
	/// <summary>
	/// Times each id was spent. For props, only paid uses are counted, and this count picks the
	/// next price.
	/// </summary>
	private Dictionary<int, int> dicMissileUsedCount;

	private int initCount;

	private int useNum;

	/// <summary>
	/// Cooldown per prop; a nonzero value blocks use until CdTimeCallback resets it to 0.
	/// </summary>
	private Dictionary<int, float> dicCdTime;

	private TemplateCastleMap castleMap;

	#endregion

	#region Constructors

	/// <summary> Initializes a new instance of the <see cref="ModelInventory"/> class. </summary>
	public ModelInventory()
	{
	}

	#endregion

	#region Members

	/// <summary> Inits the given block. </summary>
	/// <param name="block"> The block.</param>
	public void Init(string block)
	{
		dicInventoryIconName = new Dictionary<int, string>();
		dicInventoryDiscription = new Dictionary<int, string>();
		castleMap = CsvManager.Instance.GetData<TemplateCastleMap>(block);

		_inventoryCount = new Dictionary<int, int>();

		// Each list is read as id,count pairs. A repeated id makes Dictionary.Add throw. Troop
		// icon and description come from the level 1 troop template.
		if (!castleMap.roomMilitarys.Equals(string.Empty))
		{
			int[] roomInf = castleMap.roomMilitarys.ToIntArray();
			for (int i = 0; i < roomInf.Length; i += 2)
			{
                _inventoryCount.Add(roomInf[i], roomInf[i + 1]);

                TemplateMilitary militaryTemplate = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(roomInf[i],1);
				dicInventoryIconName.Add(roomInf[i], militaryTemplate.IconID);
				dicInventoryDiscription.Add(roomInf[i], militaryTemplate.Describe);
			}
		}

		dicInventoryUseCount = new Dictionary<int, int>();


		dicCdTime = new Dictionary<int, float>();

		if (!castleMap.castleProps.Equals(string.Empty))
		{
			int[] roomProps = castleMap.castleProps.ToIntArray();
			for (int i = 0; i < roomProps.Length; i += 2)
			{
				dicInventoryUseCount.Add(roomProps[i], roomProps[i + 1]);
				dicCdTime.Add(roomProps[i], 0);
			}
		}

		dicMissileCount = new Dictionary<int, int>();

		dicMissileUsedCount = new Dictionary<int, int>();

		// With no missile list, the method returns here and leaves both missile maps empty;
		// lookups still work and return 0.
		if (castleMap.missileCount.Equals(string.Empty))
		{
			return;
		}

		int[] roomMissiles = castleMap.missileCount.ToIntArray();
		for (int i = 0; i < roomMissiles.Length; i += 2)
		{
			dicMissileCount.Add(roomMissiles[i], roomMissiles[i + 1]);
		}
	}

	/// <summary> Gets the inventory count. </summary>
	/// <param name="id"> The identifier.</param>
	/// <returns> The inventory count.</returns>
	public int GetCount(int id)
	{
        // An id is checked as a missile first, then as a prop; any other id is treated as a troop.
        if (id.IsMissile())
        {
            return dicMissileCount.ContainsKey(id) ? dicMissileCount[id]:0;
        }
        else if (id.IsProp())
        {
            return dicInventoryUseCount.ContainsKey(id) ? dicInventoryUseCount[id] : 0;
        }

        return _inventoryCount.ContainsKey(id) ? _inventoryCount[id] : 0;
	}

    public int GetMissileCount(int missileType)
    {
        return dicMissileCount.ContainsKey(missileType) ? dicMissileCount[missileType] : 0;
    }

	/// <summary> Gets the icon. </summary>
	/// <param name="id"> The identifier.</param>
	/// <returns> The icon.</returns>
	public string GetIcon(int id)
	{
		if (!dicInventoryIconName.ContainsKey(id))
		{
			return string.Empty;
		}
		return dicInventoryIconName[id];
	}

	/// <summary> Gets the discription. </summary>
	/// <param name="id"> The identifier.</param>
	/// <returns> The discription.</returns>
	public string GetDiscription(int id)
	{
		if (!dicInventoryDiscription.ContainsKey(id))
		{
			return string.Empty;
		}
		return dicInventoryDiscription[id];
	}

	public int GetUseCount(int id)
	{
		if (!dicMissileUsedCount.ContainsKey(id))
		{
			return 0;
		}
		return dicMissileUsedCount[id];
	}

	public bool CanUseInventory(int id)
	{
        if (id.IsMissile())
        {
            // Counts the player's stored missiles plus the map's free ones; either source is
            // enough.
            int count = PlayerPrefs.GetInt(id.ToString(), 0);
            if (dicMissileCount.ContainsKey(id))
            {
                count += dicMissileCount[id];
            }
			return count > 0;
        }
        else if (id.IsProp())
        {
            if (!dicInventoryUseCount.ContainsKey(id))
            {
                return false;
            }

            if (dicCdTime[id]>0)
            {
                return false;
            }

            if (dicInventoryUseCount[id] > 0)
            {
                return true;
            }

            int useCount = dicMissileUsedCount.ContainsKey(id) ? dicMissileUsedCount[id] : 0;

            // Price data comes from the prop's level stored in PlayerPrefs, which defaults to
            // level 1.
            EffectProp castleProp = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));

            if (castleProp.goldCount.Equals(string.Empty) || castleProp.goldCount.Equals("0"))
            {
                return false;
            }

            // Prices are listed in order, and the paid-use count picks one, clamped to the last
            // price. For example, "100;200;400" after five paid uses needs 400 gold from key
            // 50001. A list that is empty or "0" means the prop cannot be bought.
            string[] cost = castleProp.goldCount.Split(';');

            if (useCount >= cost.Length)
            {
                useCount = cost.Length - 1;
            }

            int currentGold = PlayerPrefs.GetInt(50001.ToString(), 0);

            return currentGold >= int.Parse(cost[useCount]);
        }

		if (!_inventoryCount.ContainsKey(id))
		{
			return false;
		}
		return _inventoryCount[id] > 0;
	}

	/// <summary>
	/// Does not recheck cooldown or gold, so CanUseInventory must pass first;
	/// ModelMilitary.CreateMilitary calls them in that order.
	/// </summary>
	public bool UseInventory(int id)
	{
        if (id.IsMissile())
        {
            if (dicMissileCount.ContainsKey(id) && dicMissileCount[id] > 0)
            {
                dicMissileCount[id]--;

                if (!dicMissileUsedCount.ContainsKey(id))
                {
                    dicMissileUsedCount.Add(id, 1);
                }
                else
                {
                     dicMissileUsedCount[id] = dicMissileUsedCount[id] + 1;
                }
				// The final flag is true when a free map missile was spent and false when one came
				// from the player's stock.
				Refresh(InventoryEvents.UseMissile, new object[] { id, dicMissileCount[id], true});

                return true;
            }
            else
            {//道具没有, 购买
                int temp = PlayerPrefs.GetInt(id.ToString(), 0);;

                if (temp > 0)
                {
                    temp -= 1;
                    PlayerPrefs.SetInt(id.ToString(), temp);
					Refresh(InventoryEvents.UseMissile, new object[] { id, temp, false });
                    // Keeps a lasting per-id use tally in PlayerPrefs under the id followed by
                    // "use".
                    PlayerPrefs.SetInt(id.ToString()+"use", PlayerPrefs.GetInt(id.ToString() + "use", 0) + 1);
                    if (!dicMissileUsedCount.ContainsKey(id))
                    {
                        dicMissileUsedCount.Add(id, 1);
                    }
                    else
                    {
                        dicMissileUsedCount[id] = dicMissileUsedCount[id] + 1;
                    }
                    return true;
                }
                return false;
            }
        }
        else if (id.IsProp())
        {
            if (!dicInventoryUseCount.ContainsKey(id))
            {
                return false;
            }

            if (!dicMissileUsedCount.ContainsKey(id))
            {
                // Seeds the paid-use count at 0, so the first paid use costs the first price.
                dicMissileUsedCount.Add(id, 0);
            }

            EffectProp castleProp = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));
            if (dicInventoryUseCount[id] > 0)
            {
                dicInventoryUseCount[id]--;
            }
            else
            {
                int useCount = dicMissileUsedCount[id];

                string[] cost = castleProp.goldCount.Split(';');

                if (useCount >= cost.Length)
                {
                    useCount = cost.Length - 1;
                }

                // Gold is deducted without a floor here, and the same amount is added to the
                // battle's spending total.
                int num = 50001;
                int currentiron = PlayerPrefs.GetInt(num.ToString(), 0);
                currentiron-=int.Parse(cost[useCount]);
                ModelBattlefield.Instance.modelBattle.costGold += int.Parse(cost[useCount]);
                int goldId = 50001;
                PlayerPrefs.SetInt(goldId.ToString(),currentiron);
                dicMissileUsedCount[id]++;
            }
            dicCdTime[id] = castleProp.cdTime;
            // The cooldown starts after every use, free or paid, and the timer later clears it
            // through CdTimeCallback.
            ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(castleProp.cdTime, CdTimeCallback, new object[] { id });

            Refresh(InventoryEvents.UseInventory, new object[] { id, dicInventoryUseCount[id] });
            Core.MVC.NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
            return true;
        }


		if (!_inventoryCount.ContainsKey(id))
		{
			return false;
		}

		if (_inventoryCount[id] > 0)
		{
			_inventoryCount[id] -= 1;
			if (!dicMissileUsedCount.ContainsKey(id))
			{
				dicMissileUsedCount.Add(id, 1);
			}
			else
			{
				dicMissileUsedCount[id] = dicMissileUsedCount[id] + 1;
			}

			Refresh(InventoryEvents.UseInventory, new object[] { id, _inventoryCount[id] });

			// InventoryExhausted fires only when the troop use count equals initCount exactly, so
			// it needs InitCount set to a positive value and fires at most once.
			useNum++;
            if (useNum == initCount)
            {
                RaiseEvent(EventTypes.InventoryExhausted);
            }

			return true;
		}
		return false;
	}

	public TemplateCastleMap GetCastleMap
	{
		get
		{
			return castleMap;
		}
	}

	public int InitCount
	{
		set
		{
			initCount = value;
		}
	}

	/// <summary>
	/// Works as a coroutine-style callback; the cooldown resets only when the timer iterates it.
	/// </summary>
	public System.Collections.IEnumerator CdTimeCallback(object[] param)
	{
		int id = (int)param[0];
		dicCdTime[id] = 0;
		yield break;
	}

	public float GetCDTime(int id)
	{
		// Throws KeyNotFoundException for an id that is not in this map's prop list.
		return dicCdTime[id];
	}

	public bool IsShowPropList()
	{
		return !castleMap.castleProps.Equals(string.Empty);
	}

	#endregion
}
