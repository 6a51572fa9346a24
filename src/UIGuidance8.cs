/*
 * Runs a five-panel tutorial whose m_step gates which copied selection-list entry responds. The
 * First button shows Second and copies the scene's list through SecondStep, wiring entries 0, 1
 * and 2 to FiveStep, FourStep and ThirdStep. Entry 2 copies the describe panel and shows Third,
 * Third's button shows Four, entry 1 removes the describe copy and shows Five, and entry 0 closes
 * the guide. Each accepted pick marks the copy selected and forwards it to the game window's
 * selectUI. HideWindow destroys whichever copies still exist.
 */
using UnityEngine;

public class UIGuidance8 : UIBaseWindow
{
	private Transform m_SelectTran;
	private Transform m_Describe;
	private Transform m_SelectRoot;
	
	private GameObject m_FoucsBtn2;
	private GameObject m_First2;
	private GameObject m_Second2;
	private GameObject m_Third2;
	private GameObject m_Four2;
	private GameObject m_Five;
	private GameObject m_FoucsBtn3;
	
	/// <summary>
	/// Set to 1 on show, 2 after entry 2, 3 after Third's button and 4 after entry 1; FourStep
	/// needs 3 and FiveStep needs 4.
	/// </summary>
	private int m_step = 1;
	
	public UIGuidance8()
	{
	}
	
	public override void InitWindowOnAwake()
	{		
		windowID = WindowID.WindowID_Guidance8;
		base.InitWindowOnAwake();
		InitWindowData();
		
		m_SelectRoot = GameUtility.FindDeepChild(gameObject, "BottomLeft/SelectUI");
		m_First2 = GameUtility.FindDeepChild(gameObject, "Center/First").gameObject;
		m_Second2 = GameUtility.FindDeepChild(gameObject, "BottomLeft/Second").gameObject;
		m_Third2 = GameUtility.FindDeepChild(gameObject, "BottomLeft/Third").gameObject;
		m_Four2 = GameUtility.FindDeepChild(gameObject, "BottomLeft/Four").gameObject;
		m_Five = GameUtility.FindDeepChild(gameObject, "BottomLeft/Five").gameObject;
		m_FoucsBtn2 = GameUtility.FindDeepChild(gameObject, "Center/First/Button").gameObject;
		m_FoucsBtn3 = GameUtility.FindDeepChild(gameObject, "BottomLeft/Third/Button").gameObject;
		
		UIEventListener.Get(m_FoucsBtn2).onClick = delegate(GameObject obj){
			
			m_First2.SetActive(false);
			m_Second2.SetActive(true);
			// The selection list is copied only at this point. HideWindow removes the copy if it
			// exists.
			SecondStep();
		};
		
		UIEventListener.Get(m_FoucsBtn3).onClick = delegate(GameObject obj) {
			m_Third2.SetActive(false);
			m_Four2.SetActive(true);
			m_step = 3;
		};
		
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData();
		windowData.WindowType = UIWindowType.Fixed; 
		windowData.WindowShowMode = UIWindowShowMode.DoNothing; 
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow(object data = null)
	{
		base.ShowWindow (data);
		
		m_First2.SetActive(true);
		m_Second2.SetActive(false);
		m_Third2.SetActive(false);
		m_Four2.SetActive(false);
		m_Five.SetActive(false);
		
		// The reset makes a reopened guide gate from the start again.
		m_step = 1;
	}
	
	private void SecondStep()
	{
		Transform temp1 = GameObject.Find("BottomLeft/SelectUI/MilitoryList").transform;
		m_SelectTran = Instantiate(temp1) as Transform;
        m_SelectTran.parent = m_SelectRoot;
        m_SelectTran.localPosition = temp1.localPosition;
        m_SelectTran.localRotation = temp1.localRotation;
        m_SelectTran.localScale = temp1.localScale;
        
        for (int i = 0; i < m_SelectTran.childCount; i++)
		{
			// Only the first three children get listeners, and each id comes from the original
			// list's entry at the same index.
			if(i > 2)
				break;
			Transform child = m_SelectTran.GetChild(i);
			AttackSelect attackItem = temp1.GetChild(i).gameObject.GetComponent<AttackSelect>();
			
			UIBtnListener listener = UIBtnListener.Get(child.gameObject);
			if(i == 0)
			{
				listener.SetClickListener(FiveStep, attackItem.GetId());
			}
			else if(i == 1)
			{
				listener.SetClickListener(FourStep, attackItem.GetId());
			}
			else if(i == 2)
			{
				listener.SetClickListener(ThirdStep, attackItem.GetId());
			}
		}
	}
	
	private void ThirdStep(GameObject p1 , int p2)
	{
		AttackSelect attackItem = p1.GetComponent<AttackSelect>();
		// This step has no m_step check; a repeat click on an already selected entry does nothing,
		// so describe is copied once.
		if(attackItem.IsSelect())
			return;
			
		m_step = 2;
		
		BtnClick(p1, p2);
		
		Transform temp2 = GameObject.Find("BottomLeft/SelectUI/describe").transform;
		m_Describe = Instantiate(temp2) as Transform;
        m_Describe.parent = m_SelectRoot;
        m_Describe.localPosition = temp2.localPosition;
        m_Describe.localRotation = temp2.localRotation;
        m_Describe.localScale = temp2.localScale;
        
        
		m_Third2.SetActive(true);
		m_Second2.SetActive(false);
	}
	
	private void BtnClick(GameObject p1, int p2)
	{
		// Marks the copy selected, then passes the object and id to the game window's selectUI and
		// selects that id.
		AttackSelect attackItem = p1.GetComponent<AttackSelect>();
		attackItem.Selected(true);
		
		UIGame ui = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
		ui.selectUI.BtnClick(p1, p2);
		ui.selectUI.SelectItem(p2);
	}
	
	
	private void FourStep(GameObject p1, int p2)
	{
		// Entry 1 is ignored until Third's button sets step 3, so the order holds even though all
		// three entries listen from the start.
		if(m_step != 3)
			return;
		AttackSelect attackItem = p1.GetComponent<AttackSelect>();
		if(attackItem.IsSelect())
			return;
		m_step = 4;
		BtnClick(p1, p2);
		m_Four2.SetActive(false);
		m_Five.SetActive(true);
		
		// Step 3 is reached only after ThirdStep created m_Describe, so a copy exists when this
		// runs.
		Object.DestroyObject(m_Describe.gameObject);
	}
	
	private void FiveStep(GameObject p1, int p2)
	{
		// Entry 0 closes the guide only after FourStep has set step 4; earlier clicks do nothing.
		if(m_step != 4)
			return;
		BtnClick(p1, p2);
		UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance8);
	}
	
	
	
	public override void HideWindow (System.Action ac = null)
	{
		base.HideWindow (ac);
		// m_SelectTran exists only after the first button has run SecondStep, and m_Describe from
		// the third entry until the second entry is picked.
		if (m_SelectTran)
			Object.DestroyObject(m_SelectTran.gameObject);
		if (m_Describe)
			Object.DestroyObject(m_Describe.gameObject);
	}
}
