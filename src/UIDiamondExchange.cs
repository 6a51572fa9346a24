/*
 * Pop-up that prices a shortfall in diamonds. On awake it finds its label and three icon slots,
 * InitInfo fills in the diamond count and one to three missing stuff entries, and the caller
 * supplies the confirm action through SetBtnCallBack. Showing and hiding play a TweenScale on the
 * "Center" node forward or in reverse, and isAnimationIng stays true until the tween finishes. On
 * hide, the object is deactivated only after the reverse tween ends, and then the caller's
 * callback runs.
 */
using System;
using Core.MVC;
using UnityEngine;

public class UIDiamondExchange : UIBaseWindow, IWindowAnimation
{
    /// <summary>
    /// Slot count: the icon and label arrays and the child paths Stuff, Stuff2 and Stuff3 are all
    /// sized to it.
    /// </summary>
    private const int DEFAULT_ITEMS_COUNT = 3;
    private GameObject _pop;
    private TweenScale _tweenScaler;
    private UILabel _needDiamond;

    private GameObject _close;
    private GameObject _leftBtn;
    private UISprite[] _stuffIcon;
    private UILabel[] _stuffCount;

    public UIDiamondExchange()
    {
    }

    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        InitWindowData();
        // windowID is set after InitWindowData runs, and the close handler below reads it only
        // when clicked.
        windowID = WindowID.WindowID_DiamondExchange;

        _pop = GameUtility.FindDeepChild(gameObject, "Center").gameObject;
        _close = GameUtility.FindDeepChild(gameObject, "Center/Btns/Close").gameObject;
        _leftBtn = GameUtility.FindDeepChild(gameObject, "Center/Btns/LeftBtn").gameObject;

        _needDiamond = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Diamond/count");

        _stuffIcon = new UISprite[DEFAULT_ITEMS_COUNT];
        _stuffCount = new UILabel[DEFAULT_ITEMS_COUNT];
        _stuffIcon[0] = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff/icon");
        _stuffIcon[1] = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff2/icon");
        _stuffIcon[2] = GameUtility.FindDeepChild<UISprite>(gameObject, "Center/Stuff3/icon");
        _stuffCount[0] = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff/count");
        _stuffCount[1] = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff2/count");
        _stuffCount[2] = GameUtility.FindDeepChild<UILabel>(gameObject, "Center/Stuff3/count");

        UIEventListener.Get(_close).onClick = (go) =>
        {
            UIManager.GetInstance().HideWindow(windowID);
        };
    }

    public void SetBtnCallBack(UIEventListener.VoidDelegate cb)
    {
        // onClick is assigned rather than added, so this replaces any earlier handler, and the
        // window does not hide itself on this button.
        UIEventListener.Get(_leftBtn).onClick = cb;
    }

    public void InitInfo(int needDiamond, int[] needStuffsCount, string[] needStuffsIcons)
    {
        _needDiamond.text = needDiamond.ToString();
        // Every slot is hidden first, then shown again by count. One entry goes in the third slot,
        // two entries fill the first and second, and three fill all slots in order; any other
        // length leaves every slot hidden. Icons are read at the same index, so needStuffsIcons
        // must be at least as long as the counts.
        for (int i = 0; i < DEFAULT_ITEMS_COUNT; i++)
        {
            _stuffCount[i].gameObject.SetActive(false);
            _stuffIcon[i].gameObject.SetActive(false);
            if (needStuffsCount.Length == 1 && i == DEFAULT_ITEMS_COUNT-1)
            {
                _stuffCount[i].gameObject.SetActive(true);
                _stuffIcon[i].gameObject.SetActive(true);
                _stuffCount[i].text = needStuffsCount[0].ToString();
                _stuffIcon[i].spriteName = needStuffsIcons[0];
            }
            else if (needStuffsCount.Length == 2 && i != DEFAULT_ITEMS_COUNT-1)
            {
                _stuffCount[i].gameObject.SetActive(true);
                _stuffIcon[i].gameObject.SetActive(true);
                _stuffCount[i].text = needStuffsCount[i].ToString();
                _stuffIcon[i].spriteName = needStuffsIcons[i];
            }
            else if (needStuffsCount.Length == 3)
            {
                if (i >= needStuffsCount.Length) return;
                _stuffCount[i].gameObject.SetActive(true);
                _stuffIcon[i].gameObject.SetActive(true);
                _stuffCount[i].text = needStuffsCount[i].ToString();
                _stuffIcon[i].spriteName = needStuffsIcons[i];
            }
        }
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.WindowType = UIWindowType.PopUp;
        windowData.WindowShowMode = UIWindowShowMode.DoNothing;
        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }
		
    public override void ShowWindow(object param = null)
    {
        NGUITools.SetActive(gameObject, true);
        // Cleared only by the tween's onFinished callback.
        isAnimationIng = true;
        EnterAnimation(() =>
        {
            isAnimationIng = false;
        });
    }

    public override void HideWindow(Action callback)
    {
        isAnimationIng = true;
        QuitAnimation(() =>
        {
            isAnimationIng = false;
            NGUITools.SetActive(gameObject, false);
            if (callback != null) callback();
        });
    }

    public void EnterAnimation(EventDelegate.Callback cb)
    {
        // The tween is fetched lazily from the pop node and shared by both animation methods.
        if (_tweenScaler == null)
        {
            _tweenScaler = _pop.GetComponent<TweenScale>();
        }
        _tweenScaler.PlayForward();
        // EventDelegate.Set replaces earlier onFinished callbacks, so only the latest enter or
        // quit callback runs when the tween completes.
        EventDelegate.Set(_tweenScaler.onFinished, cb);
    }

    public void QuitAnimation(EventDelegate.Callback cb)
    {
        if (_tweenScaler == null)
        {
            _tweenScaler = _pop.GetComponent<TweenScale>();
        }
        _tweenScaler.PlayReverse();
        EventDelegate.Set(_tweenScaler.onFinished, cb);
    }

    public void ResetAnimation()
    {
        // Does nothing before either animation has run, since the tween is only fetched there.
        if (_tweenScaler != null) _tweenScaler.ResetToBeginning();
    }
}
