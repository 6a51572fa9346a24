/*
 * Window with id WindowID_Guidance15 and no setup of its own beyond that id; its base does the
 * showing. AniEnd closes it and sets the game state to GS_Game_Over.
 */
using UnityEngine;

public class UIManhua2 : UIBaseWindow
{
    /// <summary>
    /// 初始化窗口前的方法
    /// </summary>
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_Guidance15;
        //初始化窗口数据 
        InitWindowData();
    }
    /// <summary>
    /// 初始化窗口数据
    /// </summary>
    public override void InitWindowData()
    {
        base.InitWindowData();
    }

    ///// <summary>
    ///// 显示界面的方法，如果需要传窗口数据，可使用
    ///// </summary>
    public override void ShowWindow(object showData = null)
    {
        base.ShowWindow(showData);
    }

    /// <summary>
    /// Hides this window through UIManager first, then sets the game state.
    /// </summary>
    public void AniEnd()
    {
        UIManager.GetInstance().HideWindow(WindowID.WindowID_Guidance15);
        ToolSingleton<ManagerGameState>.Instance.State = GameState.GS_Game_Over;
    }
}
