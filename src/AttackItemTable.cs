/*
 * Manages a battle bar of attack buttons laid out 100 units apart on the x axis: four reusable
 * unit slots, one missile button per missile table row, and one effect-prop button per effect-prop
 * table key. InitOnAwake must run first to build the lists, and Init then binds to the inventory
 * model and refreshes the bar. During selection, AddItem and BtnClick fill and empty the unit
 * slots through itemDict, which maps each chosen id to its slot. GameStart rebuilds itemDict to
 * hold units, missiles and props together, so clicks can select any of them and inventory events
 * can update their counts. Removals are reported through the callback set by SetRemoveItemFun.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;


public class AttackItemTable : UIView
{
    public GameObject itemPrefab;
    public GameObject missilePrefab;
    public UIGrid propGrid;
    /// <summary>
    /// Four unit slots, created once and reused; a slot whose id is 0 is empty.
    /// </summary>
    private List<AttackItem> itemList;
    private List<MissileItem> missileList;
	private List<EffectPropItem> effectPropList;
    /// <summary>
    /// Maps each chosen id to its slot. Before GameStart it holds only units, kept in itemList's
    /// leading slots; after GameStart it also holds every missile and effect prop.
    /// </summary>
    private Dictionary<int, AttackItem> itemDict;
    /// <summary>
    /// Told the id of each unit taken out of the bar; while null, nothing is told.
    /// </summary>
    private System.Action<int> removeItem;

    public void InitOnAwake()
    {
        itemList = new List<AttackItem>();
        const int cnt = 4;
        for (int i = 0; i < cnt; ++i)
        {
            GameObject go = NGUITools.AddChild(gameObject, itemPrefab);
            go.name = "Item" + (i + 1);
            AttackItem item = go.GetComponent<AttackItem>();
            // Clearing leaves the new slot with id 0, which the rest of the class treats as empty.
            item.Clear();
            itemList.Add(item);
        }
        itemDict = new Dictionary<int, AttackItem>();
        missileList = new List<MissileItem>();
		effectPropList = new List<EffectPropItem>();
        Dictionary<string, TemplateMissile> missileCsvData = CsvManager.Instance.GetCsv<TemplateMissile>();
        int index = 0;
        foreach (var item in missileCsvData)
        {
            GameObject go = NGUITools.AddChild(gameObject, missilePrefab);
            go.name = "missile" + (index + 1);
            MissileItem missile = go.GetComponent<MissileItem>();
            // The missile's numeric Id field becomes the button's id, which Init also uses as the
            // PlayerPrefs key for its paid count.
            int key = int.Parse(item.Value.Id);
            missile.Init(key, 0, item.Value.picturePath);
            missile.Show(true);
            missile.AddAction(BtnClick);
            missileList.Add(missile);
            ++index;
        }
        index = 0;
		Dictionary<int, Dictionary<int, EffectProp>> effectPropCsvData = CsvDoubleKeyManager.Instance.GetCsv<EffectProp>();
		foreach(var item in effectPropCsvData)
		{
			GameObject go = NGUITools.AddChild(propGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/EffectPropItem"));
			go.name = "effectProp" + (index + 1);
			EffectPropItem prop = go.GetComponent<EffectPropItem>();
			// Each effect prop is keyed by its outer table key and takes its icon from the inner
			// row keyed 1.
			prop.Init(item.Key, 0, item.Value[1].EffectIcon);
			prop.Show(true);
			prop.AddAction(PropClick);
			effectPropList.Add(prop);
			++index;
		}
        propGrid.Reposition();
        // Props stay hidden until GameStart asks the model whether to show them.
        propGrid.gameObject.SetActive(false);
    }

    public override void Init(Model model)
    {
        base.Init(model);
        // Each Init starts a fresh selection with no chosen units.
        itemDict.Clear();
        propGrid.gameObject.SetActive(false);
        foreach (MissileItem item in missileList)
        {
            item.SetCount((this._myModel as ModelInventory).GetCount(item.GetId()));
            // The paid count is read from PlayerPrefs under the missile id as a string, defaulting
            // to 0.
            item.SetPayCount(PlayerPrefs.GetInt(item.GetId().ToString(), 0));
        }
        BindModel(InventoryEvents.UseInventory, UseInventoryHandle);
        BindModel(InventoryEvents.UseMissile, UseMissileHandle);
        UpdateItemList();
    }

    public void UpdateItemList()
    {
        // Three slots show normally and all four with VIP set, but holding any item 40000 hides
        // every slot. Example: VIP plus a count of 2 for 40000 gives showCnt 0, so missiles start
        // at x 0.
        int showCnt = 3;
        if (PlayerPrefs.GetInt("VIP", 0) > 0)
            showCnt = itemList.Count;

        int countyuanbing = ModelBattlefield.Instance.modelInventory.GetCount(40000);
        if (countyuanbing > 0)
        {
            showCnt = 0;
        }

        for (int i = 0; i < showCnt; i++)
        {
            itemList[i].Clear();
            itemList[i].Show(true);
            itemList[i].transform.localPosition = new Vector3(100 * i, 0f, 0f);
        }
        for (int i = showCnt; i < itemList.Count; i++)
        {
            itemList[i].Show(false);
        }
        // Missiles begin right after the last visible slot, so with three slots the first missile
        // sits at x 300.
        UpdateMissilePos(showCnt);
    }

    public void SetRemoveItemFun(System.Action<int> fun)
    {
        removeItem = fun;
    }

    private void RemoveItem(int id)
    {
        if (null != removeItem)
        {
            removeItem(id);
        }
    }

    public void AddItem(AttackSelect a, int id)
    {
        // An id already in the bar is ignored.
        if (itemDict.ContainsKey(id))
        {
            return;
        }
        int index = itemDict.Count;
        // Without VIP the last usable slot is index 2, with VIP index 3; once filling reaches it,
        // the new id overwrites that slot and the id it held is dropped and reported. Example
        // without VIP: ids 11 and 12 fill slots 0 and 1, adding 13 takes slot 2, and adding 14
        // then replaces 13 in slot 2.
        int maxIndex = itemList.Count-2;
        if (PlayerPrefs.GetInt("VIP", 0) > 0)
            maxIndex = itemList.Count - 1;
        if (itemDict.Count >= maxIndex)
        {
            index = maxIndex;
            itemDict.Remove(itemList[index].GetId());
            RemoveItem(itemList[index].GetId());
        }
        itemList[index].Init(id, (this._myModel as ModelInventory).GetCount(id), a.GetIcon(), false);
        itemList[index].Show(true);
        itemList[index].AddAction(BtnClick);
        itemDict.Add(id, itemList[index]);
        // Missiles are placed after the full slot capacity, not after the filled slots.
        UpdateMissilePos(maxIndex+1);
    }

    public void DeleteItem(int id)
    {
        itemDict.Remove(id);
        RemoveItem(id);
        // Re-packs the remaining units into the leading slots.
        UpdateItemList(id);
    }

    private void UpdateMissilePos(int cnt)
    {
        for (int i = 0; i < missileList.Count; i++)
        {
            // x = 100 × (i + cnt); for example, cnt 3 puts missile 0 at x 300 and missile 1 at x
            // 400.
            missileList[i].transform.localPosition = new Vector3(100 * (i + cnt), 0f, 0f);
        }
    }

    private void UpdateItemList(int deleteId)
    {
        int id = deleteId;
        int index = 0;
        // Rewrites the leading slots from itemDict in its enumeration order, taking counts and
        // icons from the model, which closes the gap left by the removed id.
        foreach (var pair in itemDict)
        {
            itemList[index].Init(pair.Key, (this._myModel as ModelInventory).GetCount(pair.Key), (this._myModel as ModelInventory).GetIcon(pair.Key), false);
            itemList[index].AddAction(BtnClick);
            itemList[index].transform.localPosition = new Vector3(100 * index, 0f, 0f);
            ++index;
        }
        // Any slot still holding the removed id is cleared, and then every slot past the
        // dictionary's count is emptied.
        itemList.ApplyAllItem((a) =>
        {
            if (a.GetId() == id)
            {
                a.Clear();
            }
        });
        index = itemDict.Count;
        for (; index < itemList.Count; index++)
        {
            itemList[index].Clear();
        }
    }

    private void UseInventoryHandle(params object[] paramList)
    {
        // The event arguments are the item id and its new count; the id is looked up directly in
        // itemDict, which after GameStart includes props.
        int id = (int)paramList[0];
        int count = (int)paramList[1];
        itemDict[id].SetCount(count);
		if(ConstantFun.IsProp(id) && count == 0)
		{
			int useCount = (this._myModel as ModelInventory).GetUseCount(id);
			// The prop row is looked up by id and by the level stored in PlayerPrefs under that
			// id, defaulting to 1.
			EffectProp prop = CsvDoubleKeyManager.Instance.GetData<EffectProp>(id, PlayerPrefs.GetInt(id.ToString(), 1));
			// An empty or "0" gold list means the prop has no price to show.
			if(prop.goldCount.Equals(string.Empty) || prop.goldCount.Equals("0"))
				return;
			// goldCount holds semicolon-separated prices indexed by how often the prop was used,
			// capped at the last entry. Example: "10;20;30" with a use count of 5 picks index 2,
			// so 30.
			string[] strGoldList = prop.goldCount.Split(';');
			if(useCount >= strGoldList.Length)
				useCount = strGoldList.Length - 1;
			(itemDict[id] as EffectPropItem).SetGold(int.Parse(strGoldList[useCount]));
			(itemDict[id] as EffectPropItem).SetCDTime(prop.cdTime);
		}
    }

    private void UseMissileHandle(params object[] paramList)
    {
        int id = (int)paramList[0];
        int count = (int)paramList[1];
        // The third argument picks which counter changes: true updates the held count, false the
        // paid count.
        bool isBuy = (bool)paramList[2];
        if (isBuy)
        {
            (itemDict[id] as MissileItem).SetCount(count);
        }
        else
        {
            (itemDict[id] as MissileItem).SetPayCount(count);
        }
    }

    public void SetItemCount(int key, int count)
    {
        // Ids not in the bar are ignored.
        if (!itemDict.ContainsKey(key))
        {
            return;
        }
        // Missiles show this value as their paid count; every other item shows it as its count.
        if (ConstantFun.IsMissile(key))
        {
            (itemDict[key] as MissileItem).SetPayCount(count);
        }
        else
        {
            itemDict[key].SetCount(count);
        }
    }

    public void BtnClick(int id)
    {
        // During selection a click takes the unit out of the bar; during play it makes the id the
        // current attack and highlights it.
        if (ManagerGameState.Instance.GameState == GameState.GS_Select_AttackItem)
        {
            itemDict.Remove(id);
            RemoveItem(id);
            UpdateItemList(id);
        }
        else if (ManagerGameState.Instance.GameState == GameState.GS_Game_Play)
        {
            AttackIDChange(id);
            UpdateSelect(id);
            // If the inventory cannot use a clicked missile, the shop opens with the missile's id
            // passed as window data.
            if (ConstantFun.IsMissile(id) && !ModelBattlefield.Instance.modelInventory.CanUseInventory(id))
            {
				ShowWindowData data = new ShowWindowData();
				data.objUserData = id;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, data);
            }
        }
    }

	public void PropClick(int id)
	{
		// Props respond only during play and do nothing during selection.
		if (ManagerGameState.Instance.GameState == GameState.GS_Game_Play)
		{
			AttackIDChange(id);
        	UpdateSelect(id);
		}
	}

    private void UpdateSelect(int id)
    {
        foreach (var pair in itemDict)
        {
            // Highlights only the entry whose key matches and un-highlights all others.
            pair.Value.Selected(pair.Key == id);
        }
    }

    private void AttackIDChange(int id)
    {
        NotifyManager.RaiseEvent(EventTypes.ChangeAttackID, id);
    }

    public void GameStart()
    {
        // Relies on the chosen units sitting in the leading slots, as AddItem and UpdateItemList
        // keep them, and rebuilds itemDict from those slots.
        int cnt = itemDict.Count;
        itemDict.Clear();
        int costGold = 0;
        for (int i = 0; i < cnt; i++)
        {
            itemDict.Add(itemList[i].GetId(), itemList[i]);
            // The summed counts of the chosen units are the unit uses after which the inventory is exhausted.
            costGold += ModelBattlefield.Instance.modelInventory.GetCount(itemList[i].GetId());
        }
        ModelBattlefield.Instance.modelInventory.InitCount = costGold;
        foreach(MissileItem item in missileList)
        {
            itemDict.Add(item.GetId(), item);
        }
		foreach(EffectPropItem item in effectPropList)
		{
			// Prop counts are refreshed from the inventory, keeping each prop's current id and
			// icon.
			item.Init(item.GetId(), ModelBattlefield.Instance.modelInventory.GetCount(item.GetId()), item.texIcon.spriteName);
			itemDict.Add(item.GetId(), item);
		}
        // Selects whichever entry the dictionary enumerates first, then stops.
        foreach (var pair in itemDict)
        {
            AttackIDChange(pair.Key);
            UpdateSelect(pair.Key);
            break;
        }
        propGrid.gameObject.SetActive((_myModel as ModelInventory).IsShowPropList());
    }

    public bool IsSelectMilitary(int itemId)
    {
        // Ids 5 and up need at least three chosen units, ids 2 to 4 need at least two, and every
        // id needs at least one; each failure shows a message box and returns false. Example: id 3
        // with one unit chosen fails the second check.
        if (itemId >= 5)
        {
            if (itemDict.Count < 3)
            {
                UIManager.GetInstance().ShowMessageBox("小兵不足三个！", "取消", (go) =>
                {
                    UIManager.GetInstance().CloseMessageBox(null);
                });
                return false;
            }
        }
        else if (itemId >= 2)
        {
            if (itemDict.Count < 2)
            {
                UIManager.GetInstance().ShowMessageBox("小兵不足两个！", "取消", (go) =>
                {
                    UIManager.GetInstance().CloseMessageBox(null);
                });
                return false;
            }
        }
        if (itemDict.Count < 1)
        {
            UIManager.GetInstance().ShowMessageBox("请先选择将要出战的小兵！", "取消", (go) =>
            {
                UIManager.GetInstance().CloseMessageBox(null);
            });
            return false;
        }
        return true;
    }
}
