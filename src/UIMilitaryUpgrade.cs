/*
 * Screen for levelling up eight troop types. On awake it builds one list entry for each id from
 * 10010001 to 10010008, finds its stat labels and loads a shared upgrade prefab that holds the
 * skeleton animation and a spiral effect. Selecting an entry through BtnClick stores
 * _selectedMilitaryId, refreshes the stats through UpdateMilitaryInfo and swaps the animation
 * data. The upgrade button then runs UpgradeMilitary, which deducts material and gold from
 * PlayerPrefs or, when they fall short, opens the diamond exchange window to pay the gap. Levels
 * are kept in PlayerPrefs under the id followed by "level", defaulting to 1.
 */
using System.Collections.Generic;
using Core;
using Core.Asset;
using Core.MVC;
using UnityEngine;

public class UIMilitaryUpgrade : UIBaseWindow
{
    public GameObject TopItemPrefab;
    private UIGrid _itemList;

    private SkeletonAnimation _animation;
    /// <summary>
    /// One entry per troop id, in creation order; ShowWindow selects the first one when no id is
    /// passed.
    /// </summary>
    private List<GameObject> _items;

    private GameObject _upgradeBtn;
    private GameObject _upgradePrefab;
    private GameObject _MovePrebab;


    //数据字段
    private int _selectedMilitaryId;
    private UILabel _name;
    private UILabel _level;
    private UILabel _desc;
    private UpdateNum _lifeNum;
    private UpdateNum _attackNum;
    private UpdateNum _defenseNum;
    private UILabel _addtionLife;
    private UILabel _addtionAttack;
    private UILabel _additionDefense;

    private UpdateNum _stuff1;
    private UpdateNum _stuff2;
    private UpdateNum _stuff3;

    private UISprite _upgradeStuffIcon;
    private UILabel _upgradeStuffCount;
    private UILabel _upgradeGoldCount;

    private GameObject _upgradeShowEffect;
    private GameObject btn_GotoWorld;
    private UISprite AttackIcon;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        InitWindowData();
        windowID = WindowID.WindowID_MilitaryUpgrade;
        RegisterReturnLogic(RetrunPreLogic);

        _items = new List<GameObject>();
        _itemList = GameUtility.FindDeepChild<UIGrid>(gameObject, "Bottom/MilitaryList");

        // The upgrade prefab is parented under this window and stays hidden until the first
        // selection turns it on in BtnClick.
        _upgradePrefab = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Military/Prefab/Upgrade");
        _upgradePrefab.transform.parent = transform;
        _animation = GameUtility.FindDeepChild<SkeletonAnimation>(_upgradePrefab, "SkeletonAnimation");
        _upgradeShowEffect = GameUtility.FindDeepChild(_upgradePrefab, "luoxuan01").gameObject;
        _upgradePrefab.SetActive(false);
        _upgradeShowEffect.SetActive(false);
        _upgradeBtn = GameUtility.FindDeepChild(gameObject, "upgradeBtn").gameObject;
        _MovePrebab = GameUtility.FindDeepChild(gameObject, "MoveBtn").gameObject;

        _name = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/name");
        _name.text = string.Empty;
        _level = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/level");
        _level.text = string.Empty;
        _desc = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/description");
        _desc.text = string.Empty;
        _lifeNum = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Center/life");
        _attackNum = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Center/attack");
        _defenseNum = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Center/defense");

        _addtionLife = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/right_life/num");
        _addtionLife.text = string.Empty;

        _addtionAttack = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/right_attack/num");
        _addtionAttack.text = string.Empty;

        _additionDefense = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/right_defense/num");
        _additionDefense.text = string.Empty;

        _stuff1 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff1");
        _stuff2 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff2");
        _stuff3 = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff3");

        _upgradeStuffIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/stuffIcon");
        _upgradeStuffCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/stuffIcon/stuffCount");
        _upgradeGoldCount = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/goldIcon/goldCount");

        btn_GotoWorld = GameUtility.FindDeepChild(gameObject, "Center/goto").gameObject;

        AttackIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/icon");
        GameObject btnClose = GameUtility.FindDeepChild(gameObject, "Center/close").gameObject;


        // Ids 10010001 through 10010008 give eight entries, each built from its level-1 template.
        // The id is also passed to the click listener so BtnClick knows which troop was picked.
        for (int i = 10010001; i <= 10010008; i++)
        {
            GameObject item = NGUITools.AddChild(_itemList.gameObject, TopItemPrefab);
            item.SetActive(true);
            UpgradeItem itemComp = item.GetComponent<UpgradeItem>();
            TemplateMilitary template = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(i, 1);
            int stuffId = template.Stuff;
            itemComp.Init(i, 0, template.IconID, false,  template.UnLockLevel, stuffId);
            UIBtnListener btnListener = UIBtnListener.Get(item);
            btnListener.SetClickListener(BtnClick, i);
            _items.Add(item);
        }

        _itemList.Reposition();

        UIEventListener.Get(_upgradeBtn).onClick = (obj) =>
        {
            // Zero means nothing has been selected yet, because the field starts at 0 and the ids
            // start at 10010001.
            if (_selectedMilitaryId > 0)
            {
                UpgradeMilitary();
            }
            else
            {
                UIManager.GetInstance().ShowMessageBox("请先选择要升级的小兵", "确定", (go) =>
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
        };
        UIEventListener.Get(_MovePrebab).onClick = (obj) =>
        {
            _animation.animationName = "move";
        };
        UIEventListener.Get(btn_GotoWorld).onClick = (go) => UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity);

        UIEventListener.Get(btnClose).onClick = (go) =>
        {
            RetrunPreLogic();
        };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowShowMode = UIWindowShowMode.HideOther;
        windowData.WindowType = UIWindowType.Normal;
        windowData.WindowColliderMode = UIWindowColliderMode.None;
    }


    //事件回调
    public void BtnClick(GameObject go, int i)
    {
        // The highlight is cleared on every entry before the clicked one is marked, so exactly one
        // stays selected.
        ToolExtensionMethod.ApplyAllItem(_items, (item) => item.GetComponent<UpgradeItem>().Selected(false));
        go.GetComponent<UpgradeItem>().Selected(true);
        _selectedMilitaryId = i;

        NotifyManager.RaiseEvent(EventTypes.MilitaryUpgrade, _selectedMilitaryId);

        // UpdateMilitaryInfo returns the stored level, and the icon below uses that level's
        // template rather than the next level's.
        int level = UpdateMilitaryInfo();

        TemplateMilitary template = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_selectedMilitaryId, level);
        var stuffId = template.Stuff;
        AttackIcon.spriteName = StuffExchange.Instance().get(stuffId-50001, "attackIcon");
        _upgradePrefab.SetActive(true);

        // The skeleton data array is indexed by the id's offset, so id 10010003 uses entry 2; the
        // array must hold at least eight entries.
        _animation.skeletonDataAsset = UIManager.GetInstance().TroopsSoundData[i-10010001];
        _animation.animationName = "attack";
        _animation.loop = true;
        _animation.Reset();
    }

    public void UpgradeMilitary()
    {
        // The number of templates stored for this id serves as the level cap, and the next level's
        // cost comes from the template at curLevel+1.
        int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(_selectedMilitaryId).Count;
        int curLevel = PlayerPrefs.GetInt(_selectedMilitaryId + "level", 1);

        if (curLevel >= maxLevel)
        {
            UIManager.GetInstance().ShowMessageBox("已经达到最高等级", "取消", (go) => { UIManager.GetInstance().CloseMessageBox(); } );
            return;
        }

        TemplateMilitary template = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_selectedMilitaryId, curLevel+1);

        int itemStuff = template.Stuff;
        int itemCount = PlayerPrefs.GetInt(itemStuff.ToString(), 0);
        int needItemCount = template.StuffCount;
        float diamondCost = 0;

        List<int> stuffCounts = new List<int>();
        List<string> stuffIcons = new List<string>();

        float needMoreScale = 0f;
        // A shortfall ratio is the missing amount divided by the amount needed: needing 10
        // material while holding 4 gives 6 missing and a ratio of 0.6.
        if (itemCount < needItemCount)
        {
            int moreCount = needItemCount - itemCount;
            needMoreScale = (float)moreCount / (float)needItemCount;
            stuffCounts.Add(moreCount);
            stuffIcons.Add(ConstantFun.GetItemIcon(itemStuff));
        }

        int goldItemCount = PlayerPrefs.GetInt(50001.ToString(), 0);
        int goldCost = template.GoldCost;
        // Gold uses the same ratio and, when it is checked, replaces the material ratio. When both
        // are short, the gold gap alone sets the diamond price, while both gaps are listed in the
        // exchange window.
        if(goldItemCount < goldCost)
        {
            int moreCount = goldCost - goldItemCount;
            needMoreScale = (float)moreCount / (float)goldCost;
            stuffCounts.Add(moreCount);
            stuffIcons.Add(ConstantFun.GetItemIcon(50001));
        }

        if (needMoreScale > 0)
        {
            // The price is CostDiamond times the ratio plus 0.5, and the int cast then truncates
            // it, which rounds to the nearest whole number; the minimum is 1. With CostDiamond 10
            // and a ratio of 0.25, 2.5 plus 0.5 gives 3.
            diamondCost = template.CostDiamond * needMoreScale;
            diamondCost += 0.5f;
            if (diamondCost < 1f)
                diamondCost = 1f;
            // The callback captures diamondCost and casts it again, so the amount charged matches
            // the amount shown.
            UIManager.GetInstance().ShowDiamondExchange((int)diamondCost, stuffCounts.ToArray(), stuffIcons.ToArray(), (go) =>
            {
                // The diamond balance is read from PlayerPrefs under 50000 when the confirm button
                // is pressed, not when the window opened.
                int itemId = 50000;
                int diamondCountInPrefs = PlayerPrefs.GetInt(itemId.ToString());

                UIManager.GetInstance().HideWindow(WindowID.WindowID_DiamondExchange);
                // With too few diamonds, the exchange window closes and the shop opens with 50000
                // as its user data; nothing is deducted.
                if ((int)diamondCost > diamondCountInPrefs)
                {
                    var param = new ShowWindowData();
                    param.objUserData = itemId;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, param);
                }
                else
                {
                    diamondCountInPrefs -= (int)diamondCost;
                    PlayerPrefs.SetInt(itemId.ToString(), diamondCountInPrefs);
                    UITopbar window = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
                    if (window)
                    {
                        window.SetDiamondCount(diamondCountInPrefs);
                    }
                    //升级需要的材料. 
                    int moreItemCount = itemCount - needItemCount;
                    // Material and gold are clamped at zero, which covers the case where both are
                    // short: the diamonds pay for whatever the stored counts lacked.
                    PlayerPrefs.SetInt(itemStuff.ToString(), moreItemCount < 0 ? 0 : moreItemCount);
                    moreItemCount = goldItemCount - goldCost;
                    PlayerPrefs.SetInt(50001.ToString(), moreItemCount < 0 ? 0 : moreItemCount);
                    NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
                    UpgradeSucceed();
                    // Raised after UpgradeSucceed. Its last argument is the clamped leftover gold,
                    // because moreItemCount was reused for gold.
                    NotifyManager.RaiseEvent(EventTypes.DiamondChange, (int)diamondCost, false, itemStuff, moreItemCount < 0 ? 0 : moreItemCount);
                }
            });
        }
        else
        {
            // A ratio of zero means both stored counts already cover the cost.
            int itemsModifyNumber = itemCount - needItemCount;
            PlayerPrefs.SetInt(itemStuff.ToString(), itemsModifyNumber < 0 ? 0 : itemsModifyNumber);
            itemsModifyNumber = goldItemCount - goldCost;
            PlayerPrefs.SetInt(50001.ToString(), itemsModifyNumber < 0 ? 0 : itemsModifyNumber);

            NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
            UpgradeSucceed();
        }
    }

    public override void ShowWindow(object param = null)
    {
        base.ShowWindow(param);
        // Each time the window opens, the skeleton and every direct child of the effect move to
        // the Military layer; after that, Update switches only the skeleton.
        _animation.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
        foreach (Transform child in _upgradeShowEffect.transform)
        {
            child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
        }
        _upgradeShowEffect.SetActive(false);
        // An int param selects that troop id, and without one the first entry is selected; any
        // non-null param must be a boxed int.
        if (param!=null)
        {
            BtnClick((int)param);
        }
        else
        {
            BtnClick(_items[0], _items[0].GetComponent<UpgradeItem>().GetId());
        }
        // Runs after the selection, so the counters and entry icons reflect the current stored
        // values.
        UpdateAllStuffCount();
    }

    public void Update()
    {
        // Each frame, an active child under the pop-up root moves the skeleton to the UI layer,
        // and with none active it returns to the Military layer. The layer is written only when it
        // differs.
        Transform preDetailPanel = UIManager.GetInstance().GetTargetRoot(UIWindowType.PopUp);
        bool showPreDetail = true;
        for (int i = 0, max = preDetailPanel.childCount; i < max; i++)
        {
            Transform child = preDetailPanel.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                showPreDetail = false;
                break;
            }
        }
        if (showPreDetail && _animation.gameObject.layer != LayerMask.NameToLayer(Layers.Military.ToString()))
        {
            _animation.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
        }
        else if (!showPreDetail && _animation.gameObject.layer != LayerMask.NameToLayer(Layers.UI.ToString()))
        {
            _animation.gameObject.layer = LayerMask.NameToLayer(Layers.UI.ToString());
        }
    }



    private int UpdateMilitaryInfo()
    {
        // Uses the same cap and stored level as UpgradeMilitary, so the button, the bonus texts
        // and the cost all describe the step from curLevel to curLevel+1.
        int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(_selectedMilitaryId).Count;
        int curLevel = PlayerPrefs.GetInt(_selectedMilitaryId + "level", 1);
        TemplateMilitary template = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_selectedMilitaryId, curLevel);

        int limitLevel = template.UnLockLevel;
        // The button shows only below the cap and once GetNormalAcLevel()+1 reaches the template's
        // unlock level; for example, an unlock level of 5 needs a normal level of at least 4.
        _upgradeBtn.SetActive(curLevel < maxLevel && !(ToolSingleton<LevelManager>.Instance.GetNormalAcLevel()+1 < limitLevel));

        _name.text = template.Name;
        _level.text = "lv-" + curLevel;
        _desc.text = template.Describe;
        _lifeNum.SetCount(template._maxHp);
        _attackNum.SetCount(template.Attack);
        _defenseNum.SetCount(template.Defense);

        if (curLevel < maxLevel)
        {
            TemplateMilitary nextLevelTemplate = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_selectedMilitaryId, curLevel + 1);
            // Bonuses are next-level stats minus current ones, so 120 hp now and 150 at the next
            // level shows +30.
            int lifeAddition = nextLevelTemplate._maxHp - template._maxHp;
            _addtionLife.text = "+" + lifeAddition;
            int attackAddition = nextLevelTemplate.Attack - template.Attack;
            _addtionAttack.text = "+" + attackAddition;
            int defenseAddition = nextLevelTemplate.Defense - template.Defense;
            _additionDefense.text = "+" + defenseAddition;

            int itemId = nextLevelTemplate.Stuff;
            _upgradeStuffIcon.spriteName = StuffExchange.Instance().get(itemId-50001, "icon");
            _upgradeStuffCount.text = nextLevelTemplate.StuffCount.ToString();
            _upgradeGoldCount.text = nextLevelTemplate.GoldCost.ToString();
        }
        else
        {
            // At the cap every bonus and cost text is cleared, but the stuff icon keeps its last
            // sprite.
            _addtionLife.text = string.Empty;
            _addtionAttack.text = string.Empty;
            _additionDefense.text = string.Empty;
            _upgradeStuffCount.text = string.Empty;
            _upgradeGoldCount.text = string.Empty;
        }

        return curLevel;
    }

    public void UpdateAllStuffCount()
    {
        // The top counters show the stored counts under 50002, 50003 and 50004, defaulting to 0.
        _stuff1.SetCount(PlayerPrefs.GetInt(50002.ToString(), 0));
        _stuff2.SetCount(PlayerPrefs.GetInt(50003.ToString(), 0));
        _stuff3.SetCount(PlayerPrefs.GetInt(50004.ToString(), 0));
        ToolExtensionMethod.ApplyAllItem(_items, (item) => item.GetComponent<UpgradeItem>().UpdateIcon());
    }


    private void UpgradeSucceed()
    {
        ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Military_Upgrade);
        // The stored level rises by one only here, and UpdateMilitaryInfo then reads the new
        // value.
        int level = PlayerPrefs.GetInt(_selectedMilitaryId + "level", 1);
        _animation.animationName = "win";
        level++;
        PlayerPrefs.SetInt(_selectedMilitaryId + "level", level);
        UpdateMilitaryInfo();
        // Turning the effect off before turning it on restarts it even if it is still active from
        // a previous upgrade.
        _upgradeShowEffect.SetActive(false);
        _upgradeShowEffect.SetActive(true);
        ToolExtensionMethod.ApplyAllItem(_items, (item) => item.GetComponent<UpgradeItem>().UpdateIcon());
        NotifyManager.RaiseEvent(EventTypes.MilitaryUpgradeSucceed, _selectedMilitaryId);
    }

    /// <summary>
    /// Shared by the registered return logic and the close button, so both exits go through the
    /// level window.
    /// </summary>
    private bool RetrunPreLogic()
    {
        UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance10);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level);
        return true;
    }

    public void BtnClick(int i)
    {
        // Finds the entry whose id matches and selects it through the two-argument overload; an id
        // with no match changes nothing.
        foreach (GameObject item in _items)
        {
            if (item.GetComponent<UpgradeItem>().GetId() == i)
            {
                BtnClick(item, i);
                break;
            }
        }
    }
}
