/*
 * Runs the in-game HUD window. InitWindowOnAwake finds the child widgets by path and wires the
 * pause, start and speed buttons. ShowWindow resets those widgets for the current battlefield
 * before a round, and StartGame charges stamina and switches the HUD into play. StartGame and
 * ShowWindow both read the current TemplateCastleMap; when ManagerActivity exists, both replace
 * its stamina figures with ActivityConfig values for the current team. isGameStart is cleared by
 * ShowWindow and set by ShowCountdown, so the target timer and countdown start at most once per
 * showing.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core;

public class UIGame : UIBaseWindow
{
    /// <summary>
    /// tableUI and selectUI are assigned in the inspector rather than found by path, and
    /// InitOnAwake is called on both during InitWindowOnAwake.
    /// </summary>
    public AttackItemTable tableUI;
    public AttackItemSelect selectUI;

    UIGameTarget mTarget;
    Countdown mCountdown;
    GameObject btnPause;
    GameObject btnStart;
    UILabel bottleCount;
    BossHPBarControl bossHpBar;
    SelfItem itemGold;//金钱UI
    UILabel levelCount;//总关卡数UI
    /// <summary>
    /// Round count handed to the countdown. It stays 0 until StartGame copies DelayRound from the
    /// map, and 0 makes ShowCountdown skip the countdown entirely.
    /// </summary>
    int delayRound;
    /// <summary>
    /// Set by the first ShowCountdown after each ShowWindow so that later calls return early.
    /// </summary>
    bool isGameStart;

    GameObject speedBtn;

    /// <summary>
    /// Mirrors ManagerGameState.TimeAccelerate and selects the speed button sprite. The speed
    /// button and StartGame always write both together.
    /// </summary>
    bool isFastPlay;
    GameObject missileBtn;
    UILabel missileCount;
    UpdateNum updateNum;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Game;
        base.InitWindowOnAwake();
        InitWindowData();

        delayRound = 0;

        // The widgets are looked up once by their paths in this window's hierarchy and cached in
        // fields for the rest of the window's life.
        mTarget = GameUtility.FindDeepChild<UIGameTarget>(this.gameObject, "TopRight/GameTarget");
        mCountdown = GameUtility.FindDeepChild<Countdown>(this.gameObject, "Top/Countdown");
        btnPause = GameUtility.FindDeepChild(this.gameObject, "TopLeft/PauseGame").gameObject;
        btnStart = GameUtility.FindDeepChild(this.gameObject, "BottomRight/StartGame").gameObject;
        missileBtn = GameUtility.FindDeepChild(this.gameObject, "BottomLeft/MissileLevel").gameObject;
        missileCount = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BottomLeft/MissileLevel/MissileItem/freeCount");
        bossHpBar = GameUtility.FindDeepChild<BossHPBarControl>(this.gameObject, "Top/BossHp");
        // The boss bar and speed button start hidden; StartGame shows them when play begins.
        bossHpBar.gameObject.SetActive(false);
        itemGold = GameUtility.FindDeepChild<SelfItem>(this.gameObject, "TopRight/ItemGold");
        bottleCount = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BottomRight/StartGame/Stamina/count");
        levelCount = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BottomRight/BuildLevel/Level");
        speedBtn = GameUtility.FindDeepChild(this.gameObject, "TopLeft/SpeedUp").gameObject;
        speedBtn.SetActive(false);
        selectUI.InitOnAwake();
        updateNum = GameUtility.FindDeepChild<UpdateNum>(this.gameObject, "TopLeft/Gold");
        tableUI.InitOnAwake();
        isFastPlay = false;

        // GameState is read into the pause window's user data before State is set to
        // GS_Game_Pause, so the pause window receives the state from before the pause.
        UIEventListener.Get(btnPause).onClick = (GameObject go) =>
            {
                ShowWindowData data = new ShowWindowData();
                data.objUserData = ManagerGameState.Instance.GameState;
                ManagerGameState.Instance.State = GameState.GS_Game_Pause;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Pause, data);
            };

        UIEventListener.Get(btnStart).onClick = delegate(GameObject go)
        {
            // Starting needs at least one inventory item with id 40000, or a selection reported by
            // tableUI for the current level; otherwise the click does nothing.
            int militaryCount = ModelBattlefield.Instance.modelInventory.GetCount(40000);
            if(militaryCount > 0 || tableUI.IsSelectMilitary(ToolSingleton<LevelManager>.Instance.CurrentLevel))
                StartGame();
        };

        UIEventListener.Get(speedBtn).onClick = (GameObject go) =>
            {
                // Besides toggling acceleration, this also sets the state to GS_Game_Play, so
                // pressing speed resumes play as well.
                isFastPlay = !isFastPlay;
                UIButton btn = speedBtn.GetComponent<UIButton>();
                if (isFastPlay)
                    btn.normalSprite = "speed_02";
                else
                    btn.normalSprite = "speed_01";

                ManagerGameState.Instance.TimeAccelerate = isFastPlay;
                ManagerGameState.Instance.State = GameState.GS_Game_Play;
            };
    }

    public void StartGame()
    {
        // staminaCount is the amount deducted, while totalStaminaCount (cost plus GetStaminaByWin)
        // is the amount the player must hold. For example, CostStamina 5 and GetStaminaByWin 3
        // require 8 but deduct only 5.
        TemplateCastleMap data = CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurEditBattlefield);
        int staminaCount = data.CostStamina;
        int totalStaminaCount = data.CostStamina + data.GetStaminaByWin;

        // With an activity manager present, both figures come from ActivityConfig for the team id
        // and level. LevelBegin is reported only in the other case, with a one-based level number.
        if (ManagerActivity.Instance != null)
        {
            staminaCount = ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.TeamID, ToolSingleton<ManagerGameState>.Instance.TeamLevel, "stamina");
            totalStaminaCount = staminaCount + ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.TeamID, ToolSingleton<ManagerGameState>.Instance.TeamLevel, "staminaByWin");
        }
        else
        {
            CallDeviceAPI.GetInStance().LevelBegin((ToolSingleton<LevelManager>.Instance.CurrentLevel + 1).ToString());
        }

        // Stamina is kept in PlayerPrefs under key 55001 and reads as 0 when absent.
        int stamina = PlayerPrefs.GetInt(55001.ToString(), 0);
        if (stamina < totalStaminaCount)
        {
            // When stamina is short, StaminaExchange is raised with StaminaConfig's staminaCount,
            // and no deduction or HUD change happens.
            NotifyManager.RaiseEvent(EventTypes.StaminaExchange, StaminaConfig.Instance().getInt("staminaCount"));
        }
        else
        {
            stamina = stamina - staminaCount;
            PlayerPrefs.SetInt(55001.ToString(), stamina);

            // Each new round resets the speed control to normal speed, whatever it was before.
            delayRound = data.DelayRound;
            speedBtn.SetActive(true);
            isFastPlay = false;
            speedBtn.GetComponent<UIButton>().normalSprite = "speed_01";

            ManagerGameState.Instance.TimeAccelerate = isFastPlay;
            ManagerGameState.Instance.State = GameState.GS_Game_Play;
		
		    missileBtn.SetActive(false);

            // Hides the pre-round controls (selection, start button, level label) and shows the
            // boss bar before StartGame is announced.
            selectUI.Hide();
            tableUI.GameStart();
            bossHpBar.gameObject.SetActive(true);
            btnStart.SetActive(false);
            levelCount.transform.parent.gameObject.SetActive(false);

            NotifyManager.RaiseEvent(EventTypes.StartGame, ToolSingleton<LevelManager>.Instance.CurrentLevel);
        }
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowShowMode = UIWindowShowMode.HideOther;
    }

    public void RemoveAttackItem(int id)
    {
        // Registered with tableUI in ShowWindow, so removing an item from the table also cancels
        // its selection in selectUI.
        selectUI.CancenlSelect(id);
    }

    public override void ShowWindow(System.Object showData = null)
    {
        base.ShowWindow(showData);
        speedBtn.SetActive(false);
        isGameStart = false;
        // The gold counter starts from the PlayerPrefs value under key 50001, defaulting to 0.
        updateNum.Init(PlayerPrefs.GetInt(50001.ToString(), 0));
        tableUI.Init(ModelBattlefield.Instance.modelInventory);
        tableUI.SetRemoveItemFun(RemoveAttackItem);
        selectUI.Init(ModelBattlefield.Instance.modelInventory);
        mTarget.Init(ModelBattlefield.Instance.modelCastle);
        mTarget.gameObject.SetActive(true);

        TemplateCastleMap data = CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurEditBattlefield);
        // The label shows the required total (cost plus GetStaminaByWin), the same threshold
        // StartGame checks, not the amount it deducts.
        int staminaCount = data.CostStamina + data.GetStaminaByWin;
        if (ManagerActivity.Instance != null)
        {
            staminaCount = ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.TeamID, ToolSingleton<ManagerGameState>.Instance.TeamLevel, "stamina");
            staminaCount += ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.TeamID, ToolSingleton<ManagerGameState>.Instance.TeamLevel, "staminaByWin");
        }
        bottleCount.text = staminaCount.ToString();

        // The label shows designID of the first entry the dictionary enumerates for the map's
        // RoomType, or 1 when no data exists for that type.
        Dictionary<int, RoomDatas> dic = CsvDoubleKeyManager.Instance.GetDataByType<RoomDatas>(data.RoomType);
        if (dic != null)
        {
            Dictionary<int, RoomDatas>.Enumerator roomDatasEnumerator = dic.GetEnumerator();
            roomDatasEnumerator.MoveNext();
            levelCount.text = roomDatasEnumerator.Current.Value.designID.ToString();
        }
        else
        {
            levelCount.text = "1";
        }
        // The level label is shown only when LookEnemy is null.
        // The activity scene has no ManagerBattlefield.
        levelCount.transform.parent.gameObject.SetActive(ManagerBattlefield.Instance == null || ManagerBattlefield.Instance.LookEnemy == null );

        // selectUI is handed the table reference again on every showing.
        selectUI.attackItemTable = tableUI;

        mCountdown.gameObject.SetActive(false);

        btnStart.SetActive(true);

        itemGold.Init(ModelBattlefield.Instance.modelRecord, SourceTypes.Gold);

        //boss通用血条
        bossHpBar.gameObject.SetActive(false);
        int bossId = ModelBattlefield.Instance.modelCastle.GetBossId();
        // The bar starts full, using the boss's level-1 max HP as both the current and the maximum
        // value.
        TemplateMilitary militaryData = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(bossId, 1);//boss取1级的血量
        bossHpBar.InitBoosBar(militaryData._maxHp, militaryData._maxHp, militaryData.Name);


        // When any item 40000 is held, the selection panel is hidden and the count is shown on
        // missileBtn; StartGame hides missileBtn again.
        int currnrtCount = ModelBattlefield.Instance.modelInventory.GetCount(40000);
        if (currnrtCount > 0)
        {
            selectUI.Hide();
            missileBtn.SetActive(true);
            missileCount.text = currnrtCount.ToString();
        }
        else
        {
            missileBtn.SetActive(false);
        }
        
        NotifyManager.RaiseEvent(EventTypes.SelectMilitary, ToolSingleton<LevelManager>.Instance.CurrentLevel);
	}

    public override void HideWindow(System.Action onClose = null)
    {
        base.HideWindow(onClose);
        // The base hide runs first, then selectUI is hidden as well, since it is not covered by
        // the base hide.
        selectUI.Hide();
    }

    public UIGameTarget GameTarget
    {
        get
        {
            return mTarget;
        }
    }

    public void UpdateHPBar(int curHP, int totalHp)
    {
        bossHpBar.UpdateBossBar(curHP, totalHp);
    }

    public void HideCountdown()
    {
        mCountdown.gameObject.SetActive(false);
    }

    /// <summary>
    /// The first call after ShowWindow always starts mTarget's timer. The countdown appears only if
    /// it is not already active and delayRound is nonzero, e.g. DelayRound 3 starts a 3-round
    /// count.
    /// </summary>
    public void ShowCountdown()
    {
        if (isGameStart == true)
        {
            return;
        }
        isGameStart = true;
        mTarget.BeginTimer();
        if (mCountdown.gameObject.activeSelf == true || delayRound == 0)
            return;
        mCountdown.gameObject.SetActive(true);
        mCountdown.StartCount(delayRound);
    }

    public string GoldStr
    {
        set
        {
            // value must parse as an int; int.Parse throws FormatException otherwise.
            updateNum.SetCount(int.Parse(value));
        }
    }
}
