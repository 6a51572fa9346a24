/*
 * Registers the loading window id on awake and, after the base defaults are applied, sets its show
 * mode to NoNeedBack.
 */
using Core.MVC;
using UnityEngine;

public class UILoading : UIBaseWindow
{

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Loading;
        base.InitWindowOnAwake();
        InitWindowData();
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowShowMode = UIWindowShowMode.NoNeedBack;
    }

}
