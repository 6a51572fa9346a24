/*
 * A popup that shows a text, an optional title and up to two buttons, filled in by SetMessage each
 * time UIManager.ShowMessageBox opens it.
 */
using UnityEngine;

/// <summary>
/// The message box of UIManager.ShowMessageBox: a text, an optional title and one or two buttons.
/// </summary>
public class UIMessageBox : UIBaseWindow
{
    UILabel message;
    UILabel title;
    GameObject button1;
    GameObject button2;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MessageBox;
        base.InitWindowOnAwake();
        InitWindowData();
        message = GameUtility.FindDeepChild<UILabel>(gameObject, "Message");
        title = GameUtility.FindDeepChild<UILabel>(gameObject, "Title");
        button1 = GameUtility.FindDeepChild(gameObject, "Button1").gameObject;
        button2 = GameUtility.FindDeepChild(gameObject, "Button2").gameObject;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        // PopUp makes isWindowVisiable true while the box is open, DoNothing leaves other windows
        // shown, and WithBg makes IsNeedBlockWindowShow true.
        windowData.WindowType = UIWindowType.PopUp;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }

    public void SetMessage(string msg, string btnText, UIEventListener.VoidDelegate onBtn, string btn2Text, UIEventListener.VoidDelegate onBtn2, string titleText)
    {
        message.text = msg;
        title.text = titleText;
        // A null title hides the title label.
        title.gameObject.SetActive(titleText != null);
        SetButton(button1, btnText, onBtn);
        SetButton(button2, btn2Text, onBtn2);
    }

    void SetButton(GameObject button, string text, UIEventListener.VoidDelegate onClick)
    {
        // A null text hides the button, so passing only btnText gives a single button.
        button.SetActive(text != null);
        GameUtility.FindDeepChild<UILabel>(button, "Label").text = text;
        // The handler is assigned, not added with +=, so the handler from an earlier message is
        // replaced rather than also called.
        UIEventListener.Get(button).onClick = onClick;
    }
}
