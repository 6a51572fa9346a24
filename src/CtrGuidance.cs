/*
 * Turns game events into tutorial hint windows, with one handler per event type bound in
 * RegistEventHandle. Every handler returns at once unless UILevelWindow.IsGeneral() holds, and the
 * three level handlers also need a live ManagerBattlefield. A step number in objs[0] is compared
 * with LevelManager.passMapLevel so that hints appear only on the furthest level reached. A switch
 * then picks a window and may fill in its text, icon or unit. Later events (missile explosions,
 * mouse drags, upgrades and game results) step forward windows opened earlier, which ties the
 * guidance to levels 6, 8 and 10 and to unit 10010001.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;
using Core.Managers;


public class CtrGuidance : Controller
{
    public CtrGuidance()
    {
    }

    /// <summary>
    /// Binds each event type to its handler. The handlers are private and nothing else in the class
    /// calls them, so this registration is how they are reached.
    /// </summary>
    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.StartGame, StartGameHandler);
        AddEventHandler(EventTypes.SelectMilitary, SelectMilitaryHandler);
        AddEventHandler(EventTypes.MissileExplode, MissileExplodeHandler);
        AddEventHandler(EventTypes.MilitaryUpgrade, MilitaryUpgradeHandler);
        AddEventHandler(EventTypes.MilitaryUpgradeSucceed, MilitaryUpgradeSucceedHandler);
        AddEventHandler(EventTypes.ActivityGuidance, ActivityGuidanceHandler);
        AddEventHandler(EventTypes.ShowGameResult, ShowGameResultHandler);
        AddEventHandler(EventTypes.MouseStateChange, MouseStateChangeHandler);
    }

    /// <summary>
    /// objs[0] must be a boxed int step, since unboxing any other type throws InvalidCastException.
    /// The switch covers steps 1 to 10 only. Steps 7 and 9, and any value outside that range, show
    /// nothing.
    /// </summary>
    void StartGameHandler(object[] objs)
    {
        if (ManagerBattlefield.Instance == null || !UILevelWindow.IsGeneral())
            return;

        int _step = (int)objs[0];
        // A step below passMapLevel has been shown before, so replaying an earlier level shows no
        // hint; only the furthest reached step (or a new one) gets its window.
        if (_step < ToolSingleton<LevelManager>.Instance.passMapLevel)
            return;

        switch (_step)
        {
            case 1:
                {
                    // The window is shown before its script is fetched, and the text is then
                    // written into that script. Cases 3 to 5 repeat this pattern with their own
                    // text.
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance7, null);
                    UIGuidance7 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance7>(WindowID.WindowID_Guidance7);
                    _window.SetWindowText("除了红色区域，其他的空白地方都可以放兵哦。");
                    ManagerBattlefield.Instance.ShowNonemptyGridAround(10f);
                    break;
                }
            case 2:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance6, null);
                    break;
                }
            case 3:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance7, null);
                    UIGuidance7 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance7>(WindowID.WindowID_Guidance7);
                    _window.SetWindowText("在银矿旁集中释放大量的士兵，在银矿完全崩塌时上方的弩炮台也会崩塌。");
                    break;
                }
            case 4:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance7, null);
                    UIGuidance7 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance7>(WindowID.WindowID_Guidance7);
                    _window.SetWindowText("从两边银矿放下等量的士兵进行攻击，在银矿完全摧毁后，上方的建筑也会倒塌。");
                    break;
                }
            case 5:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance7, null);
                    UIGuidance7 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance7>(WindowID.WindowID_Guidance7);
                    _window.SetWindowText("在一边先放下大量远程士兵破坏重炮房后，再在同一边放下近战士兵，这是战术！");
                    break;
                }
            // Step 6 opens Guidance5 only when CanUseInventory(40000) is true.
            // MissileExplodeHandler later calls ShowThird on this same window during level 6.
            case 6:
                {
                    bool using_d1 = ModelBattlefield.Instance.modelInventory.CanUseInventory(40000);
                    if (using_d1)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance5, null);
                    }
                    break;
                }
            case 7:
                {
                    break;
                }
            // Step 8 opens Guidance15, which MouseStateChangeHandler then steps forward as drag
            // changes arrive during level 8.
            case 8:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance15, null);
                    break;
                }
            case 9:
                {
                    break;
                }
            case 10:
                {
                    ManagerBattlefield.Instance.ShowNonemptyGridAround(10f);
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance12, null);
                    break;
                }
        }
    }

    /// <summary>
    /// Uses the same gating as StartGameHandler, but here the step selects a unit introduction.
    /// Guidance9 windows get an icon key and text, and Guidance11 windows get a unit ID through
    /// NewMilitary. Steps 0, 1, 2 and 5 open a window as it is, while step 8 and any unlisted step
    /// show nothing.
    /// </summary>
    void SelectMilitaryHandler(object[] objs)
    {
        if (ManagerBattlefield.Instance == null || !UILevelWindow.IsGeneral())
            return;

        int _step = (int)objs[0];

        // Steps already passed are skipped. For example, with passMapLevel 5 a step of 2 returns
        // here, while a step of 5 or 6 continues.
        if (_step < ToolSingleton<LevelManager>.Instance.passMapLevel)
            return;

        switch (_step)
        {
            case 0:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance1, null);
                    break;
                }
            case 1:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance3, null);
                    break;
                }
            case 2:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance4, null);
                    break;
                }
            case 5:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance8, null);
                    break;
                }
            case 6:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_7", "无敌墙：无法破坏的最强之盾，别浪费兵力去攻击它了。");
                    break;
                }
            case 8:
                {
                    break;
                }
            case 9:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_3", "高射炮：超远程攻击型炮台，攻击相对于弩炮较弱，游戏中点击该炮塔可显示其攻击范");
                    break;
                }
            // NewMilitary receives a fixed ID per step, here 10010004. Steps 15, 20, 25 and 30
            // follow the same pattern with their own IDs.
            case 10:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance11, null);
                    UIGuidance11 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance11>(WindowID.WindowID_Guidance11);
                    _window.NewMilitary(10010004);
                    break;
                }
            case 15:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance11, null);
                    UIGuidance11 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance11>(WindowID.WindowID_Guidance11);
                    _window.NewMilitary(10010005);
                    break;
                }
            case 18:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_6", "炸弹房：范围群体攻击，游戏中点击该塔可显示其攻击范围。");
                    break;
                }
            case 20:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance11, null);
                    UIGuidance11 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance11>(WindowID.WindowID_Guidance11);
                    _window.NewMilitary(10010006);
                    break;
                }
            case 21:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_8", "左右龙卷风塔：左右方群体攻击，可击退群体士兵，低伤害，游戏中点击该塔可显示其攻击范围");
                    break;
                }
            case 23:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_10", "加农炮：发射的炮弹能对敌人造成范围伤害。但射速较慢，而且无法攻击近距离的敌人，只能攻击地面单位。");
                    break;
                }
            case 24:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_2", "喷火塔：左右方群体攻击，超高伤害，游戏中点击该塔可显示其攻击范围。");
                    break;
                }
            case 25:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance11, null);
                    UIGuidance11 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance11>(WindowID.WindowID_Guidance11);
                    _window.NewMilitary(10010007);
                    break;
                }
            case 30:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance11, null);
                    UIGuidance11 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance11>(WindowID.WindowID_Guidance11);
                    _window.NewMilitary(10010008);
                    break;
                }
            // Case 44 is listed before 34, but switch order has no effect on which case matches.
            case 44:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_9", "冷冻塔：在游戏中可降低萌兵的攻击速度。");
                    break;
                }
            case 34:
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance9, null);
                    UIGuidance9 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance9>(WindowID.WindowID_Guidance9);
                    _window.SetIconAndText("UI_Icon_4", "毒液塔：在游戏中可麻痹萌兵一段时间，使萌兵无法攻击。");
                    break;
                }
        }
    }

    /// <summary>
    /// Steps forward the Guidance5 window opened by StartGameHandler step 6, but only while the
    /// current level is 6 and is also the furthest level reached, so replaying level 6 after
    /// passing it does nothing. If the returned script is null or destroyed, the Unity bool
    /// conversion is false and nothing happens.
    /// </summary>
    void MissileExplodeHandler(object[] objs)
    {
        if (ManagerBattlefield.Instance == null || !UILevelWindow.IsGeneral())
            return;

        if (ToolSingleton<LevelManager>.Instance.CurrentLevel == 6 && ToolSingleton<LevelManager>.Instance.passMapLevel == 6)
        {
            UIGuidance5 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance5>(WindowID.WindowID_Guidance5);
            if (_window)
            {
                _window.ShowThird();
            }
        }
    }

    /// <summary>
    /// Upgrade hint for unit 10010001 only. It appears when that unit is unlocked (passMapLevel + 1
    /// reaching its unlockLevel) and its saved level is still 1, meaning no upgrade has been done
    /// yet.
    /// </summary>
    void MilitaryUpgradeHandler(object[] objs)
    {
        int _sld_id = (int)objs[0];
        if (_sld_id != 10010001 || !UILevelWindow.IsGeneral())
            return;

        // The template row with second key 1 supplies UnLockLevel. For example, UnLockLevel 3
        // passes this check once passMapLevel is 2 or more.
        TemplateMilitary _temp = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_sld_id, 1);
        if (ToolSingleton<LevelManager>.Instance.passMapLevel + 1 < _temp.UnLockLevel)
        {
            return;
        }
        // The PlayerPrefs key is the ID followed by "level", for example "10010001level", and
        // reads as 1 when absent.
        int _level = PlayerPrefs.GetInt(_sld_id + "level", 1);
        if (_level > 1)
            return;

        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance10, null);
    }

    /// <summary>
    /// Reports every successful upgrade through MilitaryLevelStat, passing the unit's kind and its
    /// saved level as text, before any unit filter applies. Only unit 10010001 continues past that
    /// point. With the same unlock check as MilitaryUpgradeHandler, it steps the Guidance10 window
    /// to its third step while the saved level is 1 or 2, so later upgrades leave the window alone.
    /// </summary>
    void MilitaryUpgradeSucceedHandler(object[] objs)
    {
        if (!UILevelWindow.IsGeneral())
            return;

        int _sld_id = (int)objs[0];
        TemplateMilitary _temp = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(_sld_id, 1);
       CallDeviceAPI.GetInStance().MilitaryLevelStat(_temp.kind, PlayerPrefs.GetInt(_sld_id + "level", 1).ToString());
        if (_sld_id != 10010001)
            return;

        if (ToolSingleton<LevelManager>.Instance.passMapLevel + 1 < _temp.UnLockLevel)
        {
            return;
        }

        int _level = PlayerPrefs.GetInt(_sld_id + "level", 1);
        if (_level > 2)
            return;

        // The direct cast throws InvalidCastException if the window under this ID has another
        // type. A null result returns early instead.
        UIGuidance10 _window = (UIGuidance10)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Guidance10);
        if (_window == null)
            return;

        _window.ThirdStep();
    }

    /// <summary>
    /// Runs only while PlayerPrefs "ActivityGuidance" is 0 or below, and this class never writes
    /// that key. The first event opens Guidance13 whatever its index. Later events with index 2
    /// call SecondStep on the open window, and other indices do nothing.
    /// </summary>
    void ActivityGuidanceHandler(object[] objs)
    {
        if (PlayerPrefs.GetInt("ActivityGuidance", 0) > 0 || !UILevelWindow.IsGeneral())
            return;

        int _index = (int)objs[0];
        UIGuidance13 _window = (UIGuidance13)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Guidance13);
        if (_window == null)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance13, null);
            return;
        }

        if (_window && _index == 2)
        {
            _window.SecondStep();
        }
    }

    /// <summary>
    /// When a result arrives while passMapLevel is exactly 10, opens Guidance14 and uses the window
    /// that ShowWindow returns. State 1 calls FirstStep, state 2 calls SecondStep, and any other
    /// state leaves the window just shown. Any other passMapLevel shows nothing.
    /// </summary>
    void ShowGameResultHandler(object[] objs)
    {
        if (!UILevelWindow.IsGeneral())
            return;

        int _state = (int)objs[0];

        if (ToolSingleton<LevelManager>.Instance.passMapLevel == 10)
        {
            UIGuidance14 _window = (UIGuidance14)UIManager.GetInstance().ShowWindow(WindowID.WindowID_Guidance14, null);
            if (_state == 1)
            {
                _window.FirstStep();
            }
            else if (_state == 2)
            {
                _window.SecondStep();
            }
        }
    }

    /// <summary>
    /// Reacts only when objs[0] is 2, reading objs[1] as a boxed bool drag flag. It acts only on
    /// level 8 while that is also the furthest level reached, which matches the Guidance15 window
    /// opened by StartGameHandler step 8, and passes the flag to UpdateStep each time.
    /// </summary>
    void MouseStateChangeHandler(object[] objs)
    {
        if ((int)objs[0] != 2 || !UILevelWindow.IsGeneral())
            return;

        bool _drag = (bool)objs[1];
        if (ToolSingleton<LevelManager>.Instance.CurrentLevel == 8 && ToolSingleton<LevelManager>.Instance.passMapLevel == 8)
        {
            UIGuidance15 _window = UIManager.GetInstance().GetGameWindowScript<UIGuidance15>(WindowID.WindowID_Guidance15);
            if (_window)
            {
                _window.UpdateStep(_drag);
            }
        }
    }
}
