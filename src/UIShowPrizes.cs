/*
 * Popup that shows a reward amount and an icon, filled by Init after it opens and closed by its
 * close button through UIManager. UILottery opens it this way when a spin ends.
 */
using UnityEngine;

public class UIShowPrizes : UIBaseWindow
{
    GameObject _closeBtn;
    UILabel _Count;
    UISprite _Icon;
    /// <summary>
    /// 初始化窗口前的方法
    /// </summary>
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_UIShowPrizes;
        base.InitWindowOnAwake();
        //初始化窗口数据 
        InitWindowData();
        //获取组件 初始化组件事件   
        _closeBtn = GameUtility.FindDeepChild(gameObject, "Btnclose").gameObject;
        _Count = GameUtility.FindDeepChild<UILabel>(gameObject, "count");
        _Icon = GameUtility.FindDeepChild<UISprite>(gameObject, "Icon");

        UIEventListener.Get(_closeBtn).onClick = (GameObject a) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_UIShowPrizes);
        };
    }
    /// <summary>
    /// 初始化窗口数据
    /// </summary>
    public override void InitWindowData()
    {
        base.InitWindowData();
        //根据实际情况修改
        this.windowData.WindowType = UIWindowType.PopUp;
        this.windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        this.windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }

    /// <summary>
    /// Needs the label and sprite found in InitWindowOnAwake. The count is shown as given, and the
    /// icon is used as a sprite name.
    /// </summary>
    public void Init(string count,string icon)
    {
        _Count.text = count;
        _Icon.spriteName = icon;
    }
}
