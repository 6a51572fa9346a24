using UnityEngine;

/// <summary>
/// Single-button notice that closes itself.
/// </summary>
public class UIGuidance3 : UIBaseWindow 
{
    GameObject goBtn;
    public override void InitWindowOnAwake()
    {
        // The ID is set before the base Awake runs.
        mWindowID = WindowID.WindowID_Guidance3;

        base.InitWindowOnAwake();
        InitWindowData();

        goBtn = GameUtility.FindDeepChild(gameObject, "Center/Button").gameObject;

        UIEventListener.Get(goBtn).onClick = (GameObject go) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance3);
        };
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        mWindowData.mWindowType = UIWindowType.Fixed;
        mWindowData.mWindowShowMode = UIWindowShowMode.DoNothing;
        mWindowData.mWindowColliderMode = UIWindowColliderMode.Normal;
    }
}
