/*
 * Shows a game-over pop-up with a background collider. Close hides the window, and the difficulty
 * button calls ManagerBattlefield.ReturnUILevel; ShowWindow shows that button only when
 * UILevelWindow.IsGeneral is true.
 */
using UnityEngine;
using Core.MVC;
using Core;


public class UIGameOver : UIBaseWindow
{
    GameObject btnClose;
    GameObject btnDifficult;
    GameObject effectGO;

    static bool isNew = true;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_UIGameOver;
        base.InitWindowOnAwake();
        InitWindowData();

        btnClose = GameUtility.FindDeepChild(this.gameObject, "Close").gameObject;
        btnDifficult = GameUtility.FindDeepChild(this.gameObject, "btnDifficult").gameObject;
        effectGO = GameUtility.FindDeepChild(this.gameObject, "Effect").gameObject;

        UIEventListener.Get(btnClose).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().HideWindow(windowID, null);
            };

        UIEventListener.Get(btnDifficult).onClick = (GameObject go) =>
            {
                ManagerBattlefield.Instance.ReturnUILevel();
            };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.PopUp;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }

    public override void ShowWindow(System.Object showData = null)
    {
        base.ShowWindow(showData);
        // On every showing, each direct child of Effect is put on the Military layer; deeper
        // descendants keep their own layers.
        foreach (Transform t in effectGO.transform)
        {
            t.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
        }

        //特殊逻辑，使得在，特殊关卡关卡的时候无法点击难度按钮  
        btnDifficult.SetActive(UILevelWindow.IsGeneral());
    }
}
