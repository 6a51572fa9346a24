/*
 * Pops up a card for a newly unlocked military unit. SetIcon fills the thumbnail, name,
 * description and base stats from the unit's level-1 template row. ShowWindow plays a scale tween
 * forward, and the OK button hides this window and opens the result window. isAnimationIng stays
 * true from the start of either tween until its finish callback runs. HideWindow deactivates the
 * object and invokes the caller's callback only after the reverse tween ends.
 */
using UnityEngine;
using System;

public class UIUnlock : UIBaseWindow, IWindowAnimation
{
	#region UI组件及变量
	/// <summary>
	/// Fetched from this same GameObject on the first enter or quit animation and cached after
	/// that.
	/// </summary>
	private TweenScale	objTween						= null;
	private UISprite	thumbnail						= null;
	private UILabel		title							= null;
	private GameObject	btnOK							= null;
	private UILabel		description						= null;
	private UILabel		baseAttack						= null;
	private UILabel		baseLife						= null;
	private UILabel		baseDefence						= null;
	private GameObject  btnShare						= null;

	#endregion
	#region 共有方法
	override public void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Unlock;

		base.InitWindowOnAwake();
		InitWindowData();

		this.thumbnail			= GameUtility.FindDeepChild<UISprite>(gameObject, "Icon");
		this.title				= GameUtility.FindDeepChild<UILabel>(gameObject, "mingzi/Label");
		this.btnOK				= GameUtility.FindDeepChild(gameObject, "Button").gameObject;
		this.description		= GameUtility.FindDeepChild<UILabel>(gameObject, "Left/description");
		this.baseAttack			= GameUtility.FindDeepChild<UILabel>(gameObject, "Left/attack/num");
		this.baseLife			= GameUtility.FindDeepChild<UILabel>(gameObject, "Left/life/num");
		this.baseDefence		= GameUtility.FindDeepChild<UILabel>(gameObject, "Left/defense/num");
		this.btnShare			= GameUtility.FindDeepChild(gameObject, "ShareButton").gameObject;

		UIEventListener.Get( btnOK ).onClick	= delegate(GameObject obj) {
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Unlock);
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result);
		};

		UIEventListener.Get( btnShare ).onClick	= delegate(GameObject obj) {
			ShareInfomation();
		};
	}

	public void ShareInfomation()
	{
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		windowData.WindowType = UIWindowType.PopUp;
		windowData.WindowShowMode = UIWindowShowMode.DoNothing;
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}
	
	override public void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
		isAnimationIng = true;
		this.EnterAnimation  (
		                             delegate(){
			isAnimationIng = false;

		});
	}

	public override void HideWindow (Action callBack)
	{
		isAnimationIng = true;
		this.QuitAnimation (
			delegate(){
				isAnimationIng = false;
				NGUITools.SetActive(gameObject, false);
				if (callBack != null)
					callBack.Invoke();
			}
			);
	}
	#endregion
	#region IWindowAnimation 接口
	public void EnterAnimation(EventDelegate.Callback _callback)
	{
		if (null == this.objTween) {
			this.objTween	= gameObject.GetComponent<TweenScale> ();
		}
		this.objTween.PlayForward ();
		// EventDelegate.Set replaces any earlier onFinished delegates, so only the latest enter or
		// quit callback runs.
		EventDelegate.Set(this.objTween.onFinished, _callback);
	}
	
	public void QuitAnimation( EventDelegate.Callback _callback )
	{
		if (null == this.objTween) {
			this.objTween	= gameObject.GetComponent<TweenScale> ();
		}
		this.objTween.PlayReverse ();
		EventDelegate.Set(this.objTween.onFinished, _callback);
	}

	public void ResetAnimation()
	{
		// Until an animation has played the tween has not been fetched, so there is nothing to
		// reset.
		if (null != this.objTween) 
		{
			this.objTween.ResetToBeginning ();
		}
	}
	
	/// <summary>
	/// 设置解锁军团
	/// </summary>
	/// <param name="strMilitary">军团ID</param>
	public void SetIcon(string strMilitary)
	{
		// Reads the row keyed by the unit id and level 1; int.Parse throws on a non-numeric id.
		// The thumbnail sprite is the template icon id with "2" appended.
		TemplateMilitary militaryData = CsvDoubleKeyManager.Instance.GetData < TemplateMilitary >  (int.Parse(strMilitary), 1);
		
		this.thumbnail.spriteName		= militaryData.IconID + "2";
		this.title.text					= militaryData.Name;
		this.description.text			= militaryData.Describe;
		this.baseLife.text				= militaryData._maxHp.ToString();
		this.baseAttack.text			= militaryData.Attack.ToString();
		this.baseDefence.text			= militaryData.Defense.ToString();
	}

	#endregion
}
