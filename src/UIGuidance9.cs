/*
 * Shows a one-button guide whose icon and label are filled by SetIconAndText; pressing the Center
 * button closes it through UIManager.
 */
using UnityEngine;

public class UIGuidance9 : UIBaseWindow {

	private GameObject m_FoucsBtn;
	private UISprite m_FoucsIcon;
	private UILabel m_FoucsLabel;
	
	public UIGuidance9()
	{
	}

	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		windowID = WindowID.WindowID_Guidance9;
		InitWindowData();
		
		m_FoucsBtn = GameUtility.FindDeepChild(gameObject, "Center/Button").gameObject;
		m_FoucsIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "background/Sprite");
		m_FoucsLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "background/Label");
		
		UIEventListener.Get(m_FoucsBtn).onClick = delegate(GameObject obj) {
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance9);
		};
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData();
		windowData.WindowType = UIWindowType.Fixed; 
		windowData.WindowShowMode = UIWindowShowMode.DoNothing; 
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}
	
	/// <summary>
	/// Both components are found in InitWindowOnAwake, so this must run after it; the values remain
	/// until they are set again.
	/// </summary>
	public void SetIconAndText(string icon, string text)
	{
		m_FoucsIcon.spriteName = icon;
		m_FoucsLabel.text = text;
	}
}
