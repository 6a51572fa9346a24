/*
 * Pop-up whose close button hides it through the UI manager. It scales in on show and out on hide
 * with one TweenScale.
 */
using UnityEngine;

public class UIService : UIBaseWindow, IWindowAnimation
{
	private TweenScale animationScale; 
	GameObject Close;
	
	public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_Service;
		base.InitWindowOnAwake ();
		InitWindowData ();
		
		Close = GameUtility.FindDeepChild(gameObject,"Center/Close").gameObject;

		UIEventListener.Get (Close).onClick = (go) => {
			
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Service);
		};
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		
		windowData.WindowType = UIWindowType.PopUp;
		windowData.WindowShowMode = UIWindowShowMode.DoNothing;
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}
	
	public override void ShowWindow (object data = null)
	{
		base.ShowWindow (data);
		
		// The enter callback is empty, so nothing waits for the scale-in to end.
		EnterAnimation (() => {
			
		});
	}
	
	public override void HideWindow (System.Action _onFinish)
	{
        // Unlike the other pop-ups, this hide never sets isAnimationIng. It only deactivates the
        // object and runs _onFinish once the reverse tween ends.
        QuitAnimation(() =>
        {
                NGUITools.SetActive(gameObject, false);
                if (_onFinish != null)
                    _onFinish();
        });
	}

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (animationScale == null)
        {
            animationScale = this.gameObject.GetComponent<TweenScale>();
        }

        animationScale.PlayForward();

        // Set replaces earlier finish callbacks. Because enter and quit share the tween, a hide
        // during the scale-in drops the empty enter callback.
        EventDelegate.Set(animationScale.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (animationScale == null)
        {
            animationScale = this.gameObject.GetComponent<TweenScale>();
        }

        animationScale.PlayReverse();

        EventDelegate.Set(animationScale.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        // Only acts once EnterAnimation or QuitAnimation has cached a tween.
        if (animationScale != null)
        {
            animationScale.ResetToBeginning();
        }
    }
}
