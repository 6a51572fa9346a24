using UnityEngine;

/// <summary>
/// One-panel hint that closes when its button is clicked.
/// </summary>
public class UIGridance12 : UIBaseWindow 
{
    GameObject btnGo;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        mWindowID = WindowID.WindowID_Guidance12;
        InitWindowData();
        btnGo = GameUtility.FindDeepChild(gameObject, "Center/Second/Button").gameObject;

        UIEventListener.Get(btnGo).onClick = (GameObject go) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance12);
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
