/*
 * Settings pop-up with music and sound toggles stored in PlayerPrefs under MusicSet and SoundSet,
 * plus a close button. Each toggle flips its stored value between 0 and 1 and then redraws both
 * button sprites. Showing redraws the sprites before the scale tween and keeps isAnimationIng true
 * until the tween ends. Hiding raises the flag again until the reverse tween finishes and the
 * object is deactivated.
 */
using UnityEngine;
using Core.MVC;

public class UISet : UIBaseWindow, IWindowAnimation
{
	private TweenScale animation;
	UIButton musicBtn,soundBtn;
	GameObject close;

	public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_Set;
		base.InitWindowOnAwake ();
		InitWindowData ();
		
		musicBtn = GameUtility.FindDeepChild<UIButton>(gameObject,"Center/BtnMusic");
		soundBtn = GameUtility.FindDeepChild<UIButton>(gameObject,"Center/BtnSound");
		close = GameUtility.FindDeepChild(gameObject,"Center/Close").gameObject;

		UIEventListener.Get (musicBtn.gameObject).onClick = (go) => {
			// An unset key reads as 1, so the first click turns music off; any positive stored
			// value counts as on.
			var value = PlayerPrefs.GetInt ("MusicSet",1);
			if(value>0)
				value = 0;
			else
				value = 1;
			PlayerPrefs.SetInt("MusicSet",value);
			UpdateSoundBtn();
		};

		UIEventListener.Get (soundBtn.gameObject).onClick = (go) => {
			var value = PlayerPrefs.GetInt ("SoundSet",1);
			if(value>0)
				value = 0;
			else
				value = 1;
			PlayerPrefs.SetInt("SoundSet",value);
			UpdateSoundBtn();
		};

		UIEventListener.Get (close).onClick = (go) => {
			
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Set);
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
		isAnimationIng = true;
		
		// Redrawn on every show so the sprites match values changed elsewhere, such as by the
		// pause window, which uses the same keys.
		UpdateSoundBtn ();
		EnterAnimation (() => {
			isAnimationIng = false;
		});
		
	}
	
	public override void HideWindow (System.Action _onFinish)
	{
		isAnimationIng = true;
		QuitAnimation (() => {
			
			isAnimationIng = false;
			NGUITools.SetActive(gameObject, false);
			if (_onFinish != null)
				_onFinish();
		});
	}
	
    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (animation == null)
        {
            animation = this.gameObject.GetComponent<TweenScale>();
        }

        animation.PlayForward();

        // Set replaces earlier finish callbacks. Starting the quit tween mid-enter drops the enter
        // callback that clears isAnimationIng, and the quit callback clears it instead.
        EventDelegate.Set(animation.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (animation == null)
        {
            animation = this.gameObject.GetComponent<TweenScale>();
        }

        animation.PlayReverse();

        EventDelegate.Set(animation.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        if (animation != null)
        {
            animation.ResetToBeginning();
        }
    }
	
	/// <summary>
	/// Positive values show icon_17, and zero or less shows icon_9; unset keys default to 1.
	/// </summary>
	void UpdateSoundBtn()
	{
		if(PlayerPrefs.GetInt("MusicSet",1)>0)
		{
			musicBtn.normalSprite = "icon_17";
		}
		else
		{
			musicBtn.normalSprite = "icon_9";
		}
		
		if(PlayerPrefs.GetInt("SoundSet",1)>0)
		{
			soundBtn.normalSprite = "icon_17";
		}
		else
		{
			soundBtn.normalSprite = "icon_9";
		}
		
	}
}
