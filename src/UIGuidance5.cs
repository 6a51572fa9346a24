/*
 * Guides the player through placing units on the battlefield, with lastStep recording how far the
 * sequence has gone. ShowWindow resets the counters, hides the four Center panels and copies the
 * scene's missile1 attack item onto this window with tooltip callbacks. Pressing that copy hides
 * BottomLeft, and releasing it calls BtnClick, which selects the item in the game's table UI and
 * reveals the First panel. Every button then calls CreateMilitary at a fixed point and advances
 * lastStep. The public ShowThird reveals the next panel for the current lastStep, and a failed
 * creation closes the window.
 */
using UnityEngine;

public class UIGuidance5 : UIBaseWindow {

	private GameObject m_GoodyFoucsBtn;
	private Transform m_AttackItem2;
	
	private GameObject m_AttackItem;
	private GameObject m_ThirdBtn;
	private GameObject m_FourBtn;
	
	private GameObject m_FocusBtn;
	
	/// <summary>
	/// Counts First-button presses since the last show.
	/// </summary>
	private int m_FcusCount = 0;
	/// <summary>
	/// Stays 1 until the First panel finishes, then becomes 2, 3, 4 and 5 as each later button
	/// runs; BtnClick and ShowThird branch on it.
	/// </summary>
	private int lastStep = 1;
	
	public UIGuidance5()
	{
	}
	
	public override void InitWindowOnAwake()
	{		
		windowID = WindowID.WindowID_Guidance5;
		base.InitWindowOnAwake();
		InitWindowData();
		
		m_GoodyFoucsBtn = GameUtility.FindDeepChild(gameObject, "Center/Second/Button").gameObject;
		m_AttackItem = GameUtility.FindDeepChild(gameObject, "BottomLeft").gameObject;
		m_ThirdBtn = GameUtility.FindDeepChild(gameObject, "Center/Third/Button").gameObject;
		m_FourBtn = GameUtility.FindDeepChild(gameObject, "Center/Four/Button").gameObject;
		
		m_FocusBtn = GameUtility.FindDeepChild(gameObject, "Center/First/Button").gameObject;
		
		UIEventListener.Get(m_FocusBtn).onClick = delegate(GameObject obj){
			// The dragged copy is removed on the first press; on later presses it reads as
			// destroyed, and this line is skipped.
			if(m_AttackItem2)
				Object.DestroyObject(m_AttackItem2.gameObject);
			
			m_FcusCount ++;
			// Presses 1 to 3 keep the panel. The fourth press hides it and sets step 2, and it
			// still places a unit.
			if(m_FcusCount > 3)
			{
				m_FocusBtn.transform.parent.gameObject.SetActive(false);
				lastStep = 2;
			}
			
			int id = ModelBattlefield.Instance.AttackID;
			bool ret = ModelBattlefield.Instance.modelMilitary.CreateMilitary(id , new Vector3(39 , 7 , 0));
				
			if(ret == false)
			{
				UIManager.GetInstance().HideWindow(windowID);
			}
		};
	
		UIEventListener.Get(m_GoodyFoucsBtn).onClick = delegate(GameObject obj){
			lastStep = 3;
			
			m_GoodyFoucsBtn.transform.parent.gameObject.SetActive(false);
			
			int id = ModelBattlefield.Instance.AttackID;
			bool ret = ModelBattlefield.Instance.modelMilitary.CreateMilitary(id , new Vector3(27.2f , 32 , 0));
				
			if(ret == false)
			{
				UIManager.GetInstance().HideWindow(windowID);
			}
		};
		
		UIEventListener.Get(m_ThirdBtn).onClick = delegate(GameObject obj) {
			lastStep = 4;
			m_ThirdBtn.transform.parent.gameObject.SetActive(false);
			
			int id = ModelBattlefield.Instance.AttackID;
			bool ret = ModelBattlefield.Instance.modelMilitary.CreateMilitary(id , new Vector3(39 , 7 , 0));
				
			if(ret == false)
			{
				UIManager.GetInstance().HideWindow(windowID );
			}
		};
		
		// The last step ignores CreateMilitary's result and closes the window either way.
		UIEventListener.Get(m_FourBtn).onClick = delegate(GameObject obj) {
			lastStep = 5;
			int id = ModelBattlefield.Instance.AttackID;
			ModelBattlefield.Instance.modelMilitary.CreateMilitary(id , new Vector3(56 , 12 , 0));
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance5);
		};
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData();
		windowData.WindowType = UIWindowType.Fixed; 
		windowData.WindowShowMode = UIWindowShowMode.DoNothing; 
		windowData.WindowColliderMode = UIWindowColliderMode.Normal;
	}
	
	public override void ShowWindow(object data = null)
	{
		lastStep = 1;
		m_FcusCount = 0;
		
		base.ShowWindow (data);
		
		m_AttackItem.SetActive(true);
		// All panels start hidden; First appears only after BtnClick runs.
		m_FocusBtn.transform.parent.gameObject.SetActive(false);
		m_GoodyFoucsBtn.transform.parent.gameObject.SetActive(false);
		m_ThirdBtn.transform.parent.gameObject.SetActive(false);
		m_FourBtn.transform.parent.gameObject.SetActive(false);
		
		Transform temp1 = GameObject.Find("BottomLeft/AttackItem/Table/missile1").transform;
		m_AttackItem2 = Instantiate(temp1) as Transform;
        m_AttackItem2.parent = temp1.parent;
        m_AttackItem2.localPosition = temp1.localPosition;
        m_AttackItem2.localRotation = temp1.localRotation;
        m_AttackItem2.localScale = temp1.localScale;
        // The copy is first placed under the original's parent so that the copied local values
        // reproduce the original's placement. It is then moved under this window, where it keeps
        // that world placement.
        m_AttackItem2.parent = transform;
		
		AttackItem temp = temp1.gameObject.GetComponent<AttackItem>();
		m_AttackItem2.gameObject.GetComponent<AttackItem>().Init(temp.GetId() , temp.GetCount() , temp.GetIcon() , false) ;
		m_AttackItem2.gameObject.GetComponent<AttackItem>().AddTooltipAc(ShowTooltip);
		m_AttackItem2.gameObject.GetComponent<AttackItem>().AddReleaseAc(ReleaseTooltip);
	}
	
	private void ShowTooltip()
	{
		m_AttackItem.SetActive(false);
	}
	
	private void ReleaseTooltip(int p1)
	{
		// Acts only if ShowTooltip hid BottomLeft before the release.
		if(m_AttackItem.activeSelf == false)
		{
			BtnClick(m_AttackItem2.gameObject , p1);
		}
	}
	
	private void BtnClick(GameObject obj , int id)
	{
		// Ignored once the First panel's sequence is over, so later releases neither reopen it nor
		// reselect the item.
		if(lastStep > 1)
			return;
		m_FocusBtn.transform.parent.gameObject.SetActive(true);
		AttackItem attackItem = obj.GetComponent<AttackItem>();
		attackItem.Selected(true);
			
		UIGame ui = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
		ui.tableUI.BtnClick(id);
	}
	
	public void ShowThird()
	{
		// Each call reveals at most one panel, chosen by lastStep; at 1 or 5 nothing changes.
		if(lastStep == 2)
		{
			m_GoodyFoucsBtn.transform.parent.gameObject.SetActive(true);
		}
		else if(lastStep == 3)
		{
			m_ThirdBtn.transform.parent.gameObject.SetActive(true);
		}
		else if(lastStep == 4)
		{
			m_FourBtn.transform.parent.gameObject.SetActive(true);
		}
	}

   
}
