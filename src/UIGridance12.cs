/*
 * Single-panel hint window whose only button hides it through UIManager.
 */
using UnityEngine;

public class UIGridance12 : UIBaseWindow 
{
    GameObject btnGo;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Guidance12;
        InitWindowData();
        btnGo = GameUtility.FindDeepChild(gameObject, "Center/Second/Button").gameObject;

        // The window keeps no clones or other state, so this click is its whole flow.
        UIEventListener.Get(btnGo).onClick = (GameObject go) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance12);
        };
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.Fixed;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.Normal;
    }
}
