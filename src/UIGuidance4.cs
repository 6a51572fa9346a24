/*
 * Runs a four-panel tutorial over the game's selection list, copying that list into this window so
 * the guide can wire its own clicks. On show, the first two copied entries get listeners: entry 1
 * advances through SecondStep and entry 0 ends the guide through FourStep. The flow is First's
 * button to Second, entry 1 to Third (with a copied describe panel), Third's button to Four, then
 * entry 0 to close. Each accepted pick marks the copied entry selected and forwards it to the game
 * window's selectUI, and HideWindow destroys the list copy.
 */
using UnityEngine;

public class UIGuidance4 : UIBaseWindow
{
	private Transform m_SelectTrans;
	private Transform m_Describe;
	private Transform m_SelectRoot;
	
	private GameObject m_First;
	private GameObject m_Second;
	private GameObject m_Third;
	private GameObject m_FoucsBtn1;
	private GameObject m_FoucsBtn3;
	private GameObject m_Four;
	
	public UIGuidance4()
	{
	}

	public override void InitWindowOnAwake()
	{		
		windowID = WindowID.WindowID_Guidance4;
		base.InitWindowOnAwake();
		InitWindowData();
		
		m_SelectRoot = GameUtility.FindDeepChild(gameObject, "BottomLeft/SelectUI");
		m_First = GameUtility.FindDeepChild(gameObject, "BottomLeft/First").gameObject;
		m_Second = GameUtility.FindDeepChild(gameObject, "BottomLeft/Second").gameObject;
		m_Third = GameUtility.FindDeepChild(gameObject, "BottomLeft/Third").gameObject;
		m_FoucsBtn1 = GameUtility.FindDeepChild(gameObject, "BottomLeft/First/Button").gameObject;
		m_FoucsBtn3 = GameUtility.FindDeepChild(gameObject, "BottomLeft/Third/Button").gameObject;
		m_Four = GameUtility.FindDeepChild(gameObject, "BottomLeft/Four").gameObject;
		
		UIEventListener.Get(m_FoucsBtn1).onClick = delegate(GameObject obj){
			m_Second.SetActive(true);
			m_First.SetActive(false);
		};
		
		UIEventListener.Get(m_FoucsBtn3).onClick = delegate(GameObject obj) {
			m_Third.SetActive(false);
			m_Four.SetActive(true);
			// m_Describe is set by SecondStep, and SecondStep is what shows the Third panel
			// holding this button.
			Object.DestroyObject(m_Describe.gameObject);
		};
		
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData();
		windowData.WindowType = UIWindowType.Fixed; 
		windowData.WindowShowMode = UIWindowShowMode.DoNothing; 
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow(object r = null)
	{
		base.ShowWindow (r);
		
		// The scene list is found by path; the copy goes under m_SelectRoot with the original's
		// local position, rotation and scale.
		Transform temp1 = GameObject.Find("BottomLeft/SelectUI/MilitoryList").transform;
		m_SelectTrans = Instantiate(temp1) as Transform;
        m_SelectTrans.parent = m_SelectRoot;
        m_SelectTrans.localPosition = temp1.localPosition;
        m_SelectTrans.localRotation = temp1.localRotation;
        m_SelectTrans.localScale = temp1.localScale;
        
        for (int i = 0; i < m_SelectTrans.childCount; i++)
		{
			// Only children 0 and 1 get listeners, and each id is read from the original list's
			// AttackSelect at the same index, not from the copy.
			if(i > 1)
				break;
			Transform child = m_SelectTrans.GetChild(i);
			AttackSelect attackItem = temp1.GetChild(i).gameObject.GetComponent<AttackSelect>();
			
			UIBtnListener listener = UIBtnListener.Get(child.gameObject);
			if(i == 0)
			{
				listener.SetClickListener(FourStep, attackItem.GetId());
			}
			else if(i == 1)
			{
				listener.SetClickListener(SecondStep, attackItem.GetId());
			}
		}
        
        m_First.SetActive(true);
		m_Second.SetActive(false);
		m_Third.SetActive(false);
		m_Four.SetActive(false);
	}
	
	private void SecondStep(GameObject p1, int p2)
	{
		AttackSelect attackItem = p1.GetComponent<AttackSelect>();
		// A repeat click on an already selected entry is ignored, so the describe panel is copied
		// only once.
		if(attackItem.IsSelect())
			return;
		
		BtnClick(p1, p2);
		
		Transform temp2 = GameObject.Find("BottomLeft/SelectUI/describe").transform;
		m_Describe = Instantiate(temp2) as Transform;
        m_Describe.parent = m_SelectRoot;
        m_Describe.localPosition = temp2.localPosition;
        m_Describe.localRotation = temp2.localRotation;
        m_Describe.localScale = temp2.localScale;
        
		m_Third.SetActive(true);
		m_Second.SetActive(false);
	}
	
	private void FourStep(GameObject p1, int p2)
	{
		BtnClick(p1, p2);
		UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance4);
	}
	
	/// <summary>
	/// Marks the clicked copy selected, then passes the object and id to the game window's selectUI
	/// and selects that id there.
	/// </summary>
	private void BtnClick(GameObject p1, int p2)
	{
		AttackSelect attackItem = p1.GetComponent<AttackSelect>();
		attackItem.Selected(true);
			
		UIGame ui = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
		ui.selectUI.BtnClick(p1, p2);
		ui.selectUI.SelectItem(p2);
	}
	
	public override void HideWindow (System.Action ac = null)
	{
		base.HideWindow (ac);
		// ShowWindow makes a new copy on each show, so each hide removes it.
		Object.DestroyObject(m_SelectTrans.gameObject);
	}
  
}
