/*
 * Pause pop-up that resumes, restarts or leaves the game and toggles the stored music and sound
 * settings. Resume puts the game state back to play and hides the window; restart and return first
 * reset Time.timeScale to 1 and clear the pause flag. Showing records whether the pause came from
 * play and refreshes the toggle sprites and the level label. Both showing and hiding keep
 * isAnimationIng true until their scale tween finishes.
 */
using System;
using Core.MVC;
using UnityEngine;

public class UIPause : UIBaseWindow, IWindowAnimation
{   
    private TweenScale tweenScale;
    GameObject Continue, Restart, Return;
    UIButton musicBtn, soundBtn;
    UILabel lv;
    int fromWhere;

    public override void InitWindowOnAwake ()
	{
		windowID = WindowID.WindowID_Pause;
		base.InitWindowOnAwake ();
		InitWindowData ();

		Continue = GameUtility.FindDeepChild(gameObject,"Center/Continue").gameObject;
		Restart = GameUtility.FindDeepChild(gameObject,"Center/Restart").gameObject;
		Return = GameUtility.FindDeepChild(gameObject,"Center/Return").gameObject;
		musicBtn = GameUtility.FindDeepChild<UIButton>(gameObject,"Center/BtnMusic");
		soundBtn = GameUtility.FindDeepChild<UIButton>(gameObject,"Center/BtnSound");
        lv = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Level");

		UIEventListener.Get (Continue).onClick = (GameObject go) => {
			ManagerGameState.Instance.State = GameState.GS_Game_Play;
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Pause);
		};

		// Restart prefers the battlefield manager and falls back to the activity manager. With
		// neither present, only the time scale and the pause flag are reset.
		UIEventListener.Get (Restart).onClick = (GameObject go) => {
			Time.timeScale = 1f;
            ManagerGameState.Instance.isPause = false;
			if(ManagerBattlefield.Instance)
			{
				ManagerBattlefield.Instance.Restart();
			}
            else if(ManagerActivity.Instance)
            {
                ManagerActivity.Instance.Restart();
            }
		};

		UIEventListener.Get (Return).onClick = (GameObject go) => {
			Time.timeScale = 1f;
            ManagerGameState.Instance.isPause = false;
            // fromWhere is passed so the map knows where the pause came from; it is 1 when the game
            // was paused during play.
            Core.MVC.NotifyManager.RaiseEvent(EventTypes.ReturnMap, fromWhere);
		};

		UIEventListener.Get (musicBtn.gameObject).onClick = (GameObject go) => {
			// An unset key reads as 1 (on), as in UpdateSoundBtn and ManagerSound, so the first
			// click turns it off.
			var value = PlayerPrefs.GetInt ("MusicSet",1);
			if(value>0)
				value = 0;
			else
				value = 1;
			PlayerPrefs.SetInt("MusicSet",value);
			UpdateSoundBtn();
		};

		UIEventListener.Get (soundBtn.gameObject).onClick = (GameObject go) => {
			// Same toggle as music, under SoundSet: any stored value above 0 counts as on and
			// becomes 0, and anything else becomes 1.
			var value = PlayerPrefs.GetInt ("SoundSet",1);
			if(value>0)
				value = 0;
			else
				value = 1;
			PlayerPrefs.SetInt("SoundSet",value);
			UpdateSoundBtn();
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
        // Set before the tween starts and cleared in its finish callback, so the flag stays true
        // for the whole enter animation.
        isAnimationIng = true;

        // data is the game state when paused, so a null argument throws; fromWhere is 0 for any
        // other state.
        fromWhere = 0;
        if((GameState)data == GameState.GS_Game_Play)
        {
            fromWhere = 1;
        }
		
		UpdateSoundBtn ();
        // CurrentLevel is zero-based, so level 0 is shown as 1.
        lv.text = string.Format("第{0}关",LevelManager.Instance.CurrentLevel+1);
        // The level label is hidden when no battlefield manager exists.
        lv.gameObject.SetActive(ManagerBattlefield.Instance != null);
		EnterAnimation (() => {
            isAnimationIng = false;
		});
		
	}
	
	public override void HideWindow (Action _onFinish)
	{
        // The flag goes up first. The callback clears it, deactivates the object and only then
        // runs _onFinish, so the caller finds the window already hidden.
        isAnimationIng = true;
        QuitAnimation(() =>
		{
			base.isAnimationIng = false;
			NGUITools.SetActive(gameObject, false);
			if (_onFinish != null)
				_onFinish();
		});
	}
	
    public void EnterAnimation(EventDelegate.Callback _onComplete)
    {
        if (tweenScale == null)
        {
            tweenScale = this.gameObject.GetComponent<TweenScale>();
        }

        tweenScale.PlayForward();

        // EventDelegate.Set replaces earlier finish callbacks, so a quit started during the enter
        // tween drops the enter callback.
        EventDelegate.Set(tweenScale.onFinished, _onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback _onComplete)
    {
        if (tweenScale == null)
        {
            tweenScale = this.gameObject.GetComponent<TweenScale>();
        }

        tweenScale.PlayReverse();

        EventDelegate.Set(tweenScale.onFinished, _onComplete);
    }

    public void ResetAnimation()
    {
        if (tweenScale != null)
        {
            tweenScale.ResetToBeginning();
        }
    }
	
	/// <summary>
	/// A positive stored value means on and shows icon_17; zero or less shows icon_9. Unset keys
	/// count as on.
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
