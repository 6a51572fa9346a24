/*
 * Popup that shows a stamina amount, a diamond amount and a stamina icon, with a confirm button.
 * After InitWindowOnAwake has found its labels, icon and buttons, the caller fills it with
 * InitInfo and sets the confirm action with SetBtnCallBack. Opening plays the TweenScale forward.
 * Closing goes through UIManager; the reverse tween plays and the window deactivates when it ends.
 */
using UnityEngine;
using System;

public class UIExchangeStamina : UIBaseWindow,IWindowAnimation
{
    GameObject _closeBtn;
    GameObject _sureBtn;
    TweenScale _tween;
    UILabel _diamondCount;
    UILabel _staminaCount;
    UISprite _staminaSp;

    /// <summary>
    /// 初始化窗口前的方法
    /// </summary>
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        //初始化窗口数据 
        InitWindowData();
        // windowID is assigned after base init and InitWindowData in this window.
        windowID = WindowID.WindowID_StaminaExchange;
        // These child paths must exist under this window; the labels and the sprite sit under
        // "message".
        _closeBtn = GameUtility.FindDeepChild(gameObject, "Close").gameObject;
        _sureBtn = GameUtility.FindDeepChild(gameObject, "BtnSure").gameObject;
        _diamondCount = GameUtility.FindDeepChild<UILabel>(gameObject, "message/diamondCount");
        _staminaCount = GameUtility.FindDeepChild<UILabel>(gameObject, "message/staminaCount");
        _staminaSp = GameUtility.FindDeepChild<UISprite>(gameObject, "message/staminaIcon");
        UIEventListener.Get(_closeBtn).onClick = (GameObject a) =>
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

    /// <summary>
    /// Call only after InitWindowOnAwake, since the labels and sprite are found there.
    /// </summary>
    public void InitInfo(int staminaCount,int diamondCount,string staminaIconStr)
    {
        _diamondCount.text = diamondCount.ToString();
        _staminaCount.text = staminaCount.ToString();
        _staminaSp.spriteName = staminaIconStr;
    }
    /// <summary>
    /// Assigning onClick replaces any earlier handler, so only the last action set runs.
    /// </summary>
    public void SetBtnCallBack(UIEventListener.VoidDelegate action)
    {
        UIEventListener.Get(_sureBtn).onClick = action;
    }
    ///// <summary>
    ///// 显示界面的方法，如果需要传窗口数据，可使用
    ///// </summary>
    public override void ShowWindow(object showData = null)
    {
        // base.ShowWindow does the showing, then the scale tween plays forward.
        base.ShowWindow(showData);

        EnterAnimation(new EventDelegate.Callback(() =>
        {
            isAnimationIng = false;
        }));
    }

    ///// <summary>
    ///// 隐藏界面的方法
    ///// </summary>
    public override void HideWindow(Action closeCallback = null)
    {
        // The window is deactivated, and closeCallback runs, only after the reverse tween ends.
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
            // Looked up on first use from this object and then kept.
            _tween = this.gameObject.GetComponent<TweenScale>();
        }
        _tween.PlayForward();
        // Set replaces earlier finish callbacks, so a hide started before the show tween ends
        // takes over its callback.
        EventDelegate.Set(_tween.onFinished, callback);
    }

    /// <summary>
    /// 退出界面动画(UI元素在屏幕上消失)，m_WindowData.isAnimationEnding 标记动画完成
    /// </summary>
    public void QuitAnimation(EventDelegate.Callback callback)
    {
        if (_tween == null)
        {
            _tween = this.gameObject.GetComponent<TweenScale>();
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
            // Only a tween that was already found is reset.
            _tween.ResetToBeginning();
        }
    }
}
