/*
 * Lottery wheel popup. On awake it finds its nodes, fills each LotteryItem from the LotteryConfig
 * row at the same position, and maps reward ids to the counters at the top right. Showing it hides
 * the top bar, loads the counters from PlayerPrefs and plays the TweenScale in. Clicking Start
 * picks a result from the config, spins the needle to an angle inside that result's range and
 * stores the spin time under "LotteryTime". When the spin ends, OnFinish adds the reward to
 * PlayerPrefs, updates the counters, raises events for gold or diamonds and opens the prize
 * window. Hiding shows the top bar again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Core.MVC;

public class UILottery : UIBaseWindow, IWindowAnimation
{
    private TweenScale _tween;
    GameObject Close;
    GameObject Start;
    GameObject Needle;
    List<LotteryItem> itemList;
    GameObject Effect;
    /// <summary>
    /// Result picked in ClickStart and read by OnFinish once the spin ends.
    /// </summary>
    int targetIndex;
    /// <summary>
    /// Maps a reward id to its counter at the top right. Rewards without a counter are still
    /// granted, just not shown here.
    /// </summary>
    Dictionary<int, UpdateNum> countUdapte;
    GameObject CloseAni;
    //rewardId = 50000（钻石），50001（金币），55001（体力），50002(木胶水) 50003（喷气筒） 50004（空气锤）
    /// <summary>
    /// 初始化窗口前的方法
    /// </summary>
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Lottery;
        base.InitWindowOnAwake();
        //初始化窗口数据 
        InitWindowData();
        //获取组件 初始化组件事件   
        Close = GameUtility.FindDeepChild(gameObject, "Top left/Close").gameObject;
        Start = GameUtility.FindDeepChild(gameObject, "Animal/Start").gameObject;
        Needle = GameUtility.FindDeepChild(gameObject, "Animal/Needle").gameObject;
        CloseAni = GameUtility.FindDeepChild(gameObject, "Animal/Close").gameObject;
        Effect = GameUtility.FindDeepChild(gameObject, "Animal/Effect").gameObject;
        countUdapte = new Dictionary<int, UpdateNum>();
        countUdapte.Add(50001, GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top right/Gold"));
        countUdapte.Add(55001, GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top right/Stamina"));
        countUdapte.Add(50002, GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top right/Stuff1"));
        countUdapte.Add(50003, GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top right/Stuff2"));
        countUdapte.Add(50004, GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top right/Stuff3"));
        itemList = new List<LotteryItem>();
        // The item at position i takes config row i, so the order of the children must match the
        // config rows.
        gameObject.GetComponentsInChildren<LotteryItem>(itemList);
        for (int i = 0, max = itemList.Count; i < max; i++)
        {
            itemList[i].OnAwakeInit();
            //icon,count x
            itemList[i].Init(LotteryConfig.Instance().get(i, "icon"), LotteryConfig.Instance().getInt(i, "count"), LotteryConfig.Instance().getFloat(i, "xishu"));
        }

        UIEventListener.Get(Start).onClick = (GameObject a) =>
        {
            ClickStart();
            Start.GetComponent<UIButton>().isEnabled = false;
        };
        UIEventListener.Get(Close).onClick = (GameObject a) =>
        {
            UIManager.GetInstance().HideWindow(windowID);
        };
        UIEventListener.Get(CloseAni).onClick = (GameObject a) =>
        {
            UIManager.GetInstance().HideWindow(windowID);
        };


    }

    /// <summary>
    /// 初始化窗口数据
    /// </summary>
    public override void InitWindowData()
    {
        base.InitWindowData();
        //根据实际情况修改
        this.windowData.WindowType = UIWindowType.PopUp;
        this.windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        this.windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }

    ///// <summary>
    ///// 显示界面的方法，如果需要传窗口数据，可使用
    ///// </summary>
    public override void ShowWindow(object showData = null)
    {
        base.ShowWindow(showData);
        isAnimationIng = true;
        itemList.ApplyAllItem(a => a.UpdateCount());

        // The top bar is hidden while this window is up, and HideWindow shows it again.
        UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
        foreach (KeyValuePair<int, UpdateNum> pair in countUdapte)
        {
            UpdateNum target = pair.Value;
            int rewardId = pair.Key;
            target.Init(PlayerPrefs.GetInt(rewardId.ToString(), 0));
        }
        EnterAnimation(new EventDelegate.Callback(() =>
        {
            isAnimationIng = false;
        }));
        // Only the direct children of Effect are moved to the layer named by Layers.Military.
        foreach (Transform ts in Effect.transform)
        {
            ts.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
        }
    }

    ///// <summary>
    ///// 隐藏界面的方法
    ///// </summary>
    public override void HideWindow(Action closeCallback = null)
    {
        isAnimationIng = true;
        // The top bar comes back as soon as hiding starts, before the tween ends.
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);
        QuitAnimation(new EventDelegate.Callback(() =>
        {
            isAnimationIng = false;
            NGUITools.SetActive(this.gameObject, false);
            if (closeCallback != null)
            {
                closeCallback();
            }
        }));
    }

    /// <summary>
    /// 开始界面动画(UI元素在屏幕上显示出来)，m_WindowData.isAnimationEnding 标记动画完成
    /// </summary>
    public void EnterAnimation(EventDelegate.Callback callback)
    {
        if (_tween == null)
        {
            // Uses the first TweenScale found in the children, not only one on this object.
            _tween = this.gameObject.GetComponentInChildren<TweenScale>();
        }
        _tween.PlayForward();
        EventDelegate.Set(_tween.onFinished,callback);       
    }

    /// <summary>
    /// 退出界面动画(UI元素在屏幕上消失)，m_WindowData.isAnimationEnding 标记动画完成
    /// </summary>
    public void QuitAnimation(EventDelegate.Callback callback)
    {
        if (_tween == null)
        {
            _tween = this.gameObject.GetComponentInChildren<TweenScale>();
        }
        _tween.PlayReverse();
        EventDelegate.Set(_tween.onFinished, callback);
    }

    /// <summary>
    /// 重置动画状态
    /// </summary>
    public void ResetAnimation()
    {
        //重置动画
        if (_tween != null)
        {
            _tween.ResetToBeginning();
        }
    }
    void ClickStart()
    {
        // The index comes from the config's random pick, and the stop angle is drawn between that
        // row's leftAngle and rightAngle.
        targetIndex = LotteryConfig.Instance().getRandIndex();
        float targetAngle = UnityEngine.Random.Range(LotteryConfig.Instance().getFloat(targetIndex, "leftAngle"), LotteryConfig.Instance().getFloat(targetIndex, "rightAngle"));
        TweenRotation srcRot = Needle.GetComponent<TweenRotation>();
        // Adds a fresh TweenRotation on every spin and copies its easing from the first one, so
        // the original tween's settings are left as they are; the fresh one goes when it ends.
        TweenRotation tween = Needle.AddComponent<TweenRotation>();
        // Spins from the needle's current angle through ten full turns backwards plus the target;
        // a target of 45 gives -3555 degrees over 5 s.
        tween.from = new Vector3(0, 0, srcRot.transform.localEulerAngles.z);
        tween.to = new Vector3(0, 0, (0 - 3600) + targetAngle);
        tween.duration = 5f;
        // OnFinish runs first, then this added tween removes itself.
        tween.onFinished.Add(new EventDelegate(() => { OnFinish(); Destroy(tween); }));
        tween.method = srcRot.method;
        tween.Play(true);
        // Stores the spin time under "LotteryTime", the key UpdateLotteryTime reads for its
        // cooldown.
        PlayerPrefs.SetString("LotteryTime", System.DateTime.Now.ToFileTime().ToString());
    }

    void OnFinish()
    {
        //设置数值
        int rewardId = LotteryConfig.Instance().getInt(targetIndex, "rewardId");
        int resultCount = PlayerPrefs.GetInt(rewardId.ToString(), 0);
        // The reward scales with level as count × (CurrentLevel + 1)^xishu, truncated to int. For
        // example, count 100, level 2 and xishu 0.5 give 100 × 1.732, so 173.
        float count = LotteryConfig.Instance().getFloat(targetIndex, "count") * Mathf.Pow(ToolSingleton<LevelManager>.Instance.CurrentLevel + 1, LotteryConfig.Instance().getFloat(targetIndex, "xishu"));
        resultCount += (int)count;
        PlayerPrefs.SetInt(rewardId.ToString(), resultCount);
        // Gold and diamond rewards raise their own events so other views can refresh.
        if (rewardId == 50001)
        {
            NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
        }
        else if (rewardId == 50000)
        {
            NotifyManager.RaiseEvent(EventTypes.DiamondChange, (int)count, true, rewardId, (int)count);
        }

        // Only rewards that have a counter in this window update on screen.
        if (countUdapte.ContainsKey(rewardId))
        {
            countUdapte[rewardId].SetCount(PlayerPrefs.GetInt(rewardId.ToString(), 0));
        }
        // ShowWindow's result is cast to UIShowPrizes and filled with the truncated amount and the
        // row's icon.
        UIShowPrizes showprizes = (UIShowPrizes)UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIShowPrizes);
        showprizes.Init(((int)count).ToString(), LotteryConfig.Instance().get(targetIndex, "icon"));
    }
    static void UpdateCount(LotteryItem a)
    {
        a.UpdateCount();
    }
    void OnHideFishnish()
    {
        isAnimationIng = false;
    }
}
