/*
 * Runs the main menu. On awake it looks up its buttons by path and wires Start to open the level
 * screen plus the top bar, About and the service button to their windows, and More Games to a
 * device call. ShowWindow activates the object, hides the top bar and moves two effect objects
 * onto the Military layer. The return action quits the application.
 */
using Core.MVC;
using UnityEngine;

public class UIMainMenu : UIBaseWindow
{
    GameObject ButtonStart;
	GameObject ButtonEdit;
	GameObject ButtonMoreGame;
	GameObject ButtonAbout;
	GameObject ButtonKefu;
	GameObject SmallClothes;
	GameObject m_layerParent;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MainMenu;
        base.InitWindowOnAwake ();
        InitWindowData();
		RegisterReturnLogic (RetrunPreLogic);
        ButtonStart = GameUtility.FindDeepChild(gameObject, "Start").gameObject;
		ButtonEdit = GameUtility.FindDeepChild(gameObject, "Edit").gameObject;
		ButtonMoreGame = GameUtility.FindDeepChild(gameObject, "MoreGame").gameObject;
		ButtonAbout = GameUtility.FindDeepChild(gameObject, "About").gameObject;
		ButtonKefu = GameUtility.FindDeepChild (gameObject, "bottomRight/kefu").gameObject;
		SmallClothes = GameUtility.FindDeepChild (gameObject, "Sprite/Effect1").gameObject;
		m_layerParent = GameUtility.FindDeepChild (gameObject, "Star").gameObject;
        UIEventListener ButtonListenerStart = UIEventListener.Get(ButtonStart);
        ButtonListenerStart.onClick = delegate(GameObject go)
        {
            ShowWindowData showParam = new ShowWindowData();
            // The level window is requested with objUserData set to true, and the top bar is
            // opened after it.
            showParam.objUserData = true;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level, showParam);
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);
            ManagerSound.Instance.PlaySound(UISound.UI_Click_Enter);
			// While GetNormalAcLevel is 0, each Start press sets the value under key 55001 to
			// StaminaConfig's "max" entry.
			if(LevelManager.Instance.GetNormalAcLevel() == 0)
			{
				PlayerPrefs.SetInt(55001.ToString(),StaminaConfig.Instance().getInt("max"));
			}
        };
		UIEventListener.Get(ButtonMoreGame).onClick = delegate(GameObject go)
		{
			CallDeviceAPI.GetInStance().MoreGame();
		};
		UIEventListener.Get (ButtonAbout).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_About);
		};
		ButtonMoreGame.SetActive (true);
		ButtonAbout.SetActive (true);
		// Activated and then immediately deactivated, so the edit button ends hidden, though its
		// click handler below is still attached.
		ButtonEdit.SetActive (true);
		ButtonEdit.SetActive (false);
		UIEventListener.Get (ButtonEdit).onClick = delegate(GameObject go) {
			NotifyManager.RaiseEvent (EventTypes.ChangeSceneBegin,SceneNames.SceneCastleEdit,string.Empty);
		};
		UIEventListener.Get (ButtonKefu).onClick = delegate (GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Service);
		};
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowShowMode = UIWindowShowMode.HideOther;
        windowData.WindowType = UIWindowType.Normal;
        windowData.WindowColliderMode = UIWindowColliderMode.None;
    }

    public override void ShowWindow(object param = null)
    {
        // Activates the object directly and hides the top bar, so returning here removes the bar
        // that the Start button opened.
        gameObject.SetActive(true);
		UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
		// Only the direct children of the Effect1 object change layer, not the object itself,
		// while the Star object below changes alone.
		foreach (Transform child in SmallClothes.transform) {
			child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		}
		m_layerParent.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
    }
	bool RetrunPreLogic()
	{
		// Pressing back on the main menu exits the application; the handler reports true.
		Application.Quit ();
		return true;
	}
}
