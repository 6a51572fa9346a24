using System;
using UnityEngine;

/// <summary>
/// How UIManager treats a window: its layer, what showing it does to the others, its collider.
/// </summary>
public class UIWindowData
{
    public UIWindowType WindowType = UIWindowType.Normal;
    public UIWindowShowMode WindowShowMode = UIWindowShowMode.DoNothing;
    public UIWindowColliderMode WindowColliderMode = UIWindowColliderMode.None;
}

/// <summary>
/// Base of every screen that UIManager shows. A window sets its id and data when it wakes.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    public WindowID windowID = WindowID.WindowID_Invaild;
    public UIWindowData windowData = new UIWindowData();
    protected bool isAnimationIng = false;
    private Func<bool> returnLogic;

    void Awake()
    {
        InitWindowOnAwake();
    }

    public virtual void InitWindowOnAwake()
    {
    }

    public virtual void InitWindowData()
    {
    }

    public virtual void ShowWindow(object data = null)
    {
        NGUITools.SetActive(gameObject, true);
    }

    public virtual void HideWindow(Action onFinish = null)
    {
        NGUITools.SetActive(gameObject, false);
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// What the back key does while this window is the newest one open; true when it was handled.
    /// </summary>
    protected void RegisterReturnLogic(Func<bool> logic)
    {
        returnLogic = logic;
    }

    public bool ExecuteReturnLogic()
    {
        return returnLogic != null && returnLogic();
    }
}
