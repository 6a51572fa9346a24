/*
 * Shows a pop-up listing two unlock conditions for a level: a total star count and a unit reaching
 * a given level. Both are read from the TemplateCastleMap keyed by the ShowWindow argument. The
 * window opens and closes with a TweenScale played forward and in reverse, and HideWindow
 * deactivates the object only when the reverse play finishes. The go button hides the window and
 * then either tears down the battlefield and changes scene, or, before battle, opens the upgrade
 * window for the unit id in m_goId.
 */
using UnityEngine;
using Core;
using Core.MVC;
using Core.Asset;

public class UILevelLock : UIBaseWindow, IWindowAnimation
{

    TweenScale tweenScale; //界面进出的动画播放逻辑
    GameObject closeBtn;
    UILabel item1_txt;
    GameObject item1_finish;
    GameObject item2_finish;
    UILabel item2_txt;
    UISprite icon;
    GameObject goBtn;
    /// <summary>
    /// Unit id parsed from NeedGalaxyCastleCount in ShowWindow and returned by GetMilitaryId. It
    /// keeps its previous value when the shown map has no unit requirement.
    /// </summary>
    int m_goId;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        InitWindowData();

        windowID = WindowID.WindowID_LevelLock;

        closeBtn = GameUtility.FindDeepChild(this.gameObject, "Close").gameObject;
        item1_txt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "item1/Label");
        item1_finish = GameUtility.FindDeepChild(this.gameObject, "item1/finish").gameObject;
        item2_finish = GameUtility.FindDeepChild(this.gameObject, "item2/finish").gameObject;
        item2_txt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "item2/Label");
        icon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "item2/icon");
        goBtn = GameUtility.FindDeepChild(this.gameObject, "item2/Button").gameObject;

        UIEventListener.Get(closeBtn).onClick = (GameObject go) =>
        {
            UIManager.GetInstance().HideWindow(windowID);
        };

        UIEventListener.Get(goBtn).onClick = (GameObject go) =>
        {
            UIManager.GetInstance().HideWindow(windowID);
            ClickGoTo();
        };
    }
    private void ClickGoTo()
    {

        // Outside GS_Battle_Pre, the battlefield is torn down in this order before the scene
        // change to SceneLevel, which is given "MilitaryUpgrade" as an extra argument.
        if (ManagerGameState.Instance.GameState != GameState.GS_Battle_Pre)
        {
            //销毁战场上的数据
            ModelBattlefield.Instance.DestorySelf();
            //释放战场上的数值
            ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);
            //销毁实例化战场上的GameObject
            ToolSingleton<AssetPrefabFactory>.Instance.Clean();
            //开始安全的切换场景
            NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel, "MilitaryUpgrade");
        }
        else
        {
            ShowWindowData data = new ShowWindowData();
            data.objUserData = m_goId;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MilitaryUpgrade, data);
        }
    }


    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowType = UIWindowType.PopUp;
        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }

    public override void ShowWindow(System.Object a = null)
    {
        base.ShowWindow(a);
        EnterAnimation(null);

        // These defaults remain when no map is found: the star goal is marked finished and the
        // unit goal is blank.
        item1_finish.SetActive(true);
        item2_finish.SetActive(false);
        goBtn.SetActive(false);
        item1_txt.text = "收集  0";
        item2_txt.text = string.Empty;
        icon.spriteName = string.Empty;

        // The argument must be non-null, since ToString is called on it; UIItemLevel passes an int
        // level id such as 1003.
        TemplateCastleMap data = CsvManager.Instance.GetData<TemplateCastleMap>(a.ToString());
        if (data == null)
            return;
        bool isGoal1 = true;
        bool isGoal2 = true;

        // An empty unlockAch skips the star goal and leaves isGoal1 true.
        if (data.unlockAch != string.Empty)
        {
            int StarCount = 0;
            // Sums stars under the plain index keys 0 to passMapLevel, the keys UIItemLevel uses
            // for general levels. For example, stars 3, 2 and 1 give 6, which meets an unlockAch
            // of "5".
            for (int i = 0; i <= ToolSingleton<LevelManager>.Instance.passMapLevel; i++)
            {
                StarCount += PlayerPrefs.GetInt(i.ToString(), 0);
            }
            isGoal1 = StarCount >= int.Parse(data.unlockAch);

            // [ff0000] is NGUI colour markup that turns the text red when the goal is unmet.
            item1_txt.text = (isGoal1 ? ("1.收集  " + data.unlockAch) : ("[ff0000]收集  " + data.unlockAch));
            item1_finish.SetActive(isGoal1);
        }

        if (data.NeedGalaxyCastleCount != string.Empty)
        {
            // The field is read as "id;level". The unit's level comes from PlayerPrefs key
            // id+"level" (default 1), and the goal is met when it is at least the given level.
            string[] goarround = data.NeedGalaxyCastleCount.Split(';');
            m_goId = int.Parse(goarround[0]);
            TemplateMilitary militaryDat = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(m_goId, int.Parse(goarround[1]));
            string militaryName = militaryDat.Name;
            string militaryIcon = militaryDat.IconID;
            isGoal2 = PlayerPrefs.GetInt(goarround[0]+"level", 1) >= int.Parse(goarround[1]);

            item2_txt.text = "2." + (isGoal2 ? (militaryName + "达到" + goarround[1] + "级") : (militaryName + "[ff0000]达到" + goarround[1] + "级"));
            item2_finish.SetActive(isGoal2);
            // The go button appears only while the unit goal is unmet, with the unit's icon shown
            // beside it.
            goBtn.SetActive(!isGoal2);
            icon.spriteName = militaryIcon;
        }
    }

    public override void HideWindow(System.Action a = null)
    {
        // Hiding only plays the scale tween in reverse and deactivates the object from its finish
        // callback.
        QuitAnimation(delegate() { NGUITools.SetActive(gameObject, false); });
    }

    //动画方面的逻辑
    public void EnterAnimation(EventDelegate.Callback cb)
    {
        if (tweenScale == null)
            tweenScale = this.gameObject.GetComponent<TweenScale>();

        tweenScale.PlayForward();
        // EventDelegate.Set replaces any handlers already on onFinished, so entering with null
        // clears a pending quit callback.
        EventDelegate.Set(tweenScale.onFinished, cb);
    }

    public void QuitAnimation(EventDelegate.Callback cb)
    {
        if (tweenScale == null)
            tweenScale = this.gameObject.GetComponent<TweenScale>();

        tweenScale.PlayReverse();
        EventDelegate.Set(tweenScale.onFinished, cb);
    }

    public void ResetAnimation()
    {
        // The reset applies only after an animation has fetched the tween component.
        if (tweenScale != null)
            tweenScale.ResetToBeginning();
    }

    public int GetMilitaryId()
    {
        return m_goId;
    }
}
