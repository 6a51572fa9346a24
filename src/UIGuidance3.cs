/*
 * Single-panel hint window whose centre button hides it through UIManager.
 */
using UnityEngine;

public class UIGuidance3 : UIBaseWindow 
{
    GameObject goBtn;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Guidance3;

        base.InitWindowOnAwake();
        InitWindowData();

        goBtn = GameUtility.FindDeepChild(gameObject, "Center/Button").gameObject;

        // The window keeps no other state, so the hide call is all that closing needs.
        UIEventListener.Get(goBtn).onClick = (GameObject go) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance3);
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
