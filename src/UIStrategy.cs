/*
 * Pop-up showing one strategy page. ShowWindow takes a zero-based index, picks the matching text
 * and picture sprites, and slides the window in with the position tween. HideWindow plays the
 * tween backwards before deactivating the object. isAnimationIng is true while either tween runs.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class UIStrategy : UIBaseWindow
{
	private TweenPosition mTween;

	private GameObject m_btnClose;

	private UISprite strategy_message;

	private UISprite strategy_picture;

	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		this.windowID=(WindowID.WindowID_Strategy);
		this.InitWindowData();
		this.m_btnClose = GameUtility.FindDeepChild(base.gameObject, "close").gameObject;
		this.strategy_message = GameUtility.FindDeepChild<UISprite>(base.gameObject, "text");
		this.strategy_picture = GameUtility.FindDeepChild<UISprite>(base.gameObject, "view");
		UIEventListener.Get(this.m_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(this.windowID, null);
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		this.windowData.WindowType=(UIWindowType.PopUp);
		this.windowData.WindowShowMode=(UIWindowShowMode.DoNothing);
		this.windowData.WindowColliderMode=(UIWindowColliderMode.WithBg);
	}

	public override void ShowWindow(object param = null)
	{
		NGUITools.SetActive(base.gameObject, true);
		this.isAnimationIng = true;
		// param must be a boxed int. Index 0 gives "strategy_01" for the text and "strategy01" for
		// the picture; index 9 gives suffix 10.
		int num = (int)param + 1;
		this.strategy_message.spriteName = "strategy_" + num.ToString("D2");
		// Only the text sprite is resized to its native size; the picture keeps its set size.
		this.strategy_message.MakePixelPerfect();
		this.strategy_picture.spriteName = "strategy" + num.ToString("D2");
		this.EnterAnimation(delegate
		{
			this.isAnimationIng = false;
		});
	}

	public override void HideWindow(Action preCallback)
	{
		this.isAnimationIng = true;
		this.QuitAnimation(delegate
		{
			this.isAnimationIng = false;
			NGUITools.SetActive(base.gameObject, false);
			if (preCallback != null)
			{
				preCallback();
			}
		});
	}

	public void EnterAnimation(EventDelegate.Callback callee)
	{
		if (this.mTween == null)
		{
			// RequireComponent guarantees the tween sits on this object, so no child search is
			// needed.
			this.mTween = base.gameObject.GetComponent<TweenPosition>();
		}
		this.mTween.PlayForward();
		// Set replaces earlier onFinished callbacks, so a hide started during the enter tween
		// drops the enter callback, and isAnimationIng is cleared by the hide instead.
		EventDelegate.Set(this.mTween.onFinished, callee);
	}

	public void QuitAnimation(EventDelegate.Callback callee)
	{
		if (this.mTween == null)
		{
			this.mTween = base.gameObject.GetComponent<TweenPosition>();
		}
		this.mTween.PlayReverse();
		EventDelegate.Set(this.mTween.onFinished, callee);
	}

	public void ResetAnimation()
	{
		if (this.mTween != null)
		{
			this.mTween.ResetToBeginning();
		}
	}
}
