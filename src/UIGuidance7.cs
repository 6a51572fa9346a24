/*
 * Shows a one-step guide whose Second button closes the window. SetWindowText and SetIcon fill
 * that button's label and icon, and both rely on InitWindowOnAwake having found those components.
 */
using UnityEngine;

public class UIGuidance7 : UIBaseWindow {

	private GameObject m_FoucsBtn;

	private UILabel m_FoucsLabel;
	private UISprite m_FoucsIcon;
	
	
	public UIGuidance7()
	{
	}

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Guidance7;
		base.InitWindowOnAwake();
		InitWindowData();
		m_FoucsBtn = GameUtility.FindDeepChild(gameObject, "Center/Second/Button").gameObject;
		m_FoucsLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Second/Button/head/Label");
		m_FoucsIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Second/Button/icon");
		
		
		UIEventListener.Get(m_FoucsBtn).onClick = delegate(GameObject obj) {
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance7);
		};
		
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData();
		windowData.WindowType = UIWindowType.Fixed; 
		windowData.WindowShowMode = UIWindowShowMode.DoNothing; 
		windowData.WindowColliderMode = UIWindowColliderMode.Normal;
	}
	
	/// <summary>
	/// ShowWindow resets nothing, so the text and icon remain from the last call across shows.
	/// </summary>
	public void SetWindowText(string text)
	{
		m_FoucsLabel.text = text;
	}

	public void SetIcon(string icon)
	{
		m_FoucsIcon.spriteName = icon;
	}
	
	public override void ShowWindow(object r = null)
	{
		base.ShowWindow (r);
		
	}
	
}
