/*
 * Runs a two-stage tutorial around a copied attack item and the scene's archer tower. ShowWindow
 * shows the Third panel, hides the others and copies the scene's Item2 attack item onto this
 * window with a click listener. Third's button shows the First highlight and selects, then clears,
 * any archer tower clone. Clicking the copied item swaps that highlight for the Second panel and
 * selects the item in the game's table UI. Second's button closes the window, and HideWindow
 * destroys the copy.
 */
using UnityEngine;

public class UIGuidance6 : UIBaseWindow {

	private GameObject m_GoodyFoucs;
	private GameObject m_FoucsSprite;
	private Transform m_AttackItem;
	private GameObject m_SecondBtn;
	private GameObject m_ThirdBtn;
	
	public UIGuidance6()
	{
	}

	public override void InitWindowOnAwake()
	{		
		windowID = WindowID.WindowID_Guidance6;
		base.InitWindowOnAwake();
		InitWindowData();
		
		m_GoodyFoucs = GameUtility.FindDeepChild(gameObject, "BottomLeft/First").gameObject;
		m_FoucsSprite = GameUtility.FindDeepChild(gameObject, "Center/Second").gameObject;
		m_SecondBtn = GameUtility.FindDeepChild(gameObject, "Center/Second/Button").gameObject;
		m_ThirdBtn = GameUtility.FindDeepChild(gameObject, "Center/Third/Button").gameObject;
		
		UIEventListener.Get(m_SecondBtn).onClick= delegate(GameObject obj) {
			m_FoucsSprite.SetActive(false);
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance6);
		};
		
		UIEventListener.Get(m_ThirdBtn).onClick= delegate(GameObject obj) {
			
			m_GoodyFoucs.SetActive(true);
			
			m_ThirdBtn.transform.parent.gameObject.SetActive(false);
			// The tower is found by its clone name; if none exists, this step only swaps panels.
			GameObject archerTower = GameObject.Find("ArcherTower(Clone)");
			if(archerTower)
			{
				ViewBlock viewBlock = archerTower.GetComponentInChildren<ViewBlock>();
				IndicatorManager.SelectTower(viewBlock);
				IndicatorManager.ClearSelectedTower();
			}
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
		base.ShowWindow (data);
		
		m_GoodyFoucs.SetActive(false);
		m_FoucsSprite.SetActive(false);
		m_ThirdBtn.transform.parent.gameObject.SetActive(true);
		
		Transform temp1 = GameObject.Find("BottomLeft/AttackItem/Table/Item2").transform;
		m_AttackItem = Instantiate(temp1) as Transform;
        m_AttackItem.parent = temp1.parent;
        m_AttackItem.localPosition = temp1.localPosition;
        m_AttackItem.localRotation = temp1.localRotation;
        m_AttackItem.localScale = temp1.localScale;
        // The copy is placed under the original's parent to take its pose, then moved under this
        // window.
        m_AttackItem.parent = transform;
		
		AttackItem temp = temp1.gameObject.GetComponent<AttackItem>();
		m_AttackItem.GetComponent<AttackItem>().Init(temp.GetId() , temp.GetCount() , temp.GetIcon() , true) ; 
		
		UIBtnListener listener = UIBtnListener.Get(m_AttackItem.gameObject);
		// The id comes from the original item, so the table UI receives the same id as the scene
		// item.
		listener.SetClickListener(BtnClick, temp.GetId());
	
	}

	private void BtnClick(GameObject obj , int p1)
	{
		// The copy can be clicked before Third's button, so this hides the highlight either way.
		m_GoodyFoucs.SetActive(false);
		m_FoucsSprite.SetActive(true);
		
		AttackItem attackItem = obj.GetComponent<AttackItem>();
		attackItem.Selected(true);
			
		UIGame ui = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
		ui.tableUI.BtnClick(p1);
	}
	
	public override void HideWindow (System.Action ac = null)
	{
		base.HideWindow (ac);
		// ShowWindow makes a new copy on each show, so each hide removes it.
		Object.DestroyObject(m_AttackItem.gameObject);
	}

}
