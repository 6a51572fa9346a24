/*
 * Popup window that opens by playing its TweenScale forward and closes by playing it in reverse.
 * InitWindowOnAwake sets the id and window data and wires the close button to UIManager.
 * isAnimationIng stays true from the start of either tween until its finish callback runs.
 */
using UnityEngine;
using System;

public class UIAbout : UIBaseWindow
{
    private TweenScale _tween;
    GameObject btnClose;
    /// <summary>
    /// 初始化窗口前的方法
    /// </summary>
    public override void InitWindowOnAwake()
    {
        // The id is set before InitWindowData and the base init; the close handler reads it when
        // clicked.
        windowID = WindowID.WindowID_About;
        //初始化窗口数据 
        InitWindowData();
        base.InitWindowOnAwake();
        //获取组件 初始化组件事件   
        btnClose = GameUtility.FindDeepChild(gameObject, "Close").gameObject;
        UIEventListener.Get(btnClose).onClick = (GameObject a) =>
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
    /// 显示界面的方法，如果需要传窗口数据，可使用
    /// </summary>
    public override void ShowWindow(object showData = null)
    {
        NGUITools.SetActive(gameObject, true);
        isAnimationIng = true;
        EnterAnimation(new EventDelegate.Callback(() =>
        {
            isAnimationIng = false;
        }));
    }

    /// <summary>
    /// 隐藏界面的方法
    /// </summary>
    public override void HideWindow(Action closeCallback = null)
    {
        isAnimationIng = true;
        // The object is deactivated, and closeCallback runs, only once the reverse tween finishes.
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
        // The tween is looked up on first use from this object and then kept.
        if (_tween == null)
        {
            _tween = this.gameObject.GetComponent<TweenScale>();
        }
        _tween.PlayForward();
        // EventDelegate.Set replaces the tween's finish callbacks, so only the callback of the
        // latest show or hide runs.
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
            // Only a tween that was already looked up is reset.
            _tween.ResetToBeginning();
        }
    }  
}
