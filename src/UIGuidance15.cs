using UnityEngine;

/// <summary>
/// Two-stage hint that UpdateStep moves on. Each call with a matching drag counts once, and the
/// window closes on the second count.
/// </summary>
public class UIGuidance15 : UIBaseWindow 
{
    GameObject firstBtn;
    GameObject secondBtn;
    bool isState;
    int stepCount;

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Guidance15;
        InitWindowData();

        firstBtn = GameUtility.FindDeepChild(gameObject, "First").gameObject;
        secondBtn = GameUtility.FindDeepChild(gameObject, "Second").gameObject;
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.Fixed;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.Normal;
    }
    public override void ShowWindow(object obj = null)
    {
        base.ShowWindow(obj);
        isState = true;
        stepCount = 0;
        firstBtn.SetActive(true);
        // stepCount is 0 here, so the second panel always starts hidden.
        secondBtn.SetActive(stepCount > 0);
    }
    public void UpdateStep(bool drag)
    {
        // The first matching call must pass true. After it isState is false, so the next call must
        // pass false.
        if (isState == drag)
        {
            stepCount++;
            // stepCount is at least 1 after the increment, so isState always becomes false here.
            isState = (stepCount == 0);

            firstBtn.SetActive(isState);
            secondBtn.SetActive(!isState);

            if (stepCount >= 2)
                
                UIManager.GetInstance().HideWindow(windowID);
        }
    }

}
