/*
 * Full-screen preview window that hides the other windows and fades its background in with a
 * TweenAlpha. When the fade-in finishes it raises UnitStartTalk with the argument "10000"; quit
 * plays the same fade in reverse.
 */
using UnityEngine;

public class UIPreview : UIBaseWindow, IWindowAnimation {
    private TweenAlpha tweenAlpha;
    private GameObject go;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Preview;
        base.InitWindowOnAwake();
        InitWindowData();

        // The tween lives on this background child, so this must run before EnterAnimation or
        // QuitAnimation, which both read it from go.
        go = GameUtility.FindDeepChild(gameObject, "background").gameObject;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.WindowType = UIWindowType.Normal;
        windowData.WindowShowMode = UIWindowShowMode.HideOther;
        windowData.WindowColliderMode = UIWindowColliderMode.Normal;
    }

    public override void ShowWindow(object data = null)
    {
        base.ShowWindow(data);
        EnterAnimation(() => {
            Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitStartTalk, "10000");
        });
    }

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (tweenAlpha == null)
        {
            tweenAlpha = go.GetComponent<TweenAlpha>();
        }

        tweenAlpha.PlayForward();

        // Set replaces any earlier finish callback on the tween, so a later QuitAnimation would
        // drop the pending talk event.
        EventDelegate.Set(tweenAlpha.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (tweenAlpha == null)
        {
            tweenAlpha = go.GetComponent<TweenAlpha>();
        }

        tweenAlpha.PlayReverse();

        EventDelegate.Set(tweenAlpha.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        if (tweenAlpha != null)
        {
            tweenAlpha.ResetToBeginning();
        }
    }
}
