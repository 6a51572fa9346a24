/*
 * Shows the first-recharge reward popup, whose progress lives in the PlayerPrefs int
 * "FirstRecharge". At 0 both buttons are enabled, 1 lets the reward be claimed, and 2 marks it
 * claimed. Reward cells are built once on awake from FirstRechargeConfig type 1 rows, and the same
 * rows are granted on claim by adding each count to PlayerPrefs under its ProductKey. The recharge
 * paths hide this popup and open the shop with 50000 as user data. Opening and closing scale a
 * child TweenScale.
 */
using System;
using Core.MVC;
using UnityEngine;

/// <summary>
/// One reward cell that sets a sprite name and a count label.
/// </summary>
public class RechargeItem : MonoBehaviour
{
    public UISprite _icon;
    public UILabel _count;

    public void Init(string iconName, string number)
    {
        _icon.spriteName = iconName;
        _count.text = number;
    }
}
public class UIFirstRecharge : UIBaseWindow, IWindowAnimation
{
    /// <summary>
    /// Template cloned once per reward row under the grid; each clone is activated, so the template
    /// itself may stay inactive.
    /// </summary>
    public GameObject _rechargeItem;
    private UIGrid _itemGrid;

    private GameObject _btnReCharge;
    private GameObject _btnRewardGet;
    private GameObject _btnClose;

    private TweenScale _tweenScale;
    public override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
        windowID = WindowID.WindowID_FirstRecharge;

        InitWindowData();

        _itemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Grid");

        var dictionary = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(1);

        // Cells are created once per awake, and Reposition lays them out after all are added.
        foreach (var pair in dictionary)
        {
            var item = NGUITools.AddChild(_itemGrid.gameObject, _rechargeItem);
            item.SetActive(true);
            item.GetComponent<RechargeItem>().Init(pair.Value.icon, pair.Value.count.ToString());
        }

        _itemGrid.Reposition();

        _btnReCharge = GameUtility.FindDeepChild(gameObject, "recharge").gameObject;
        _btnRewardGet = GameUtility.FindDeepChild(gameObject, "getReward").gameObject;
        _btnClose = GameUtility.FindDeepChild(gameObject, "close").gameObject;

        UIEventListener.Get(_btnReCharge).onClick = obj =>
        {
            UIManager.GetInstance().HideWindow(windowID);
            ShowWindowData showData = new ShowWindowData();
            showData.objUserData = 50000;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, showData);
        };

        UIEventListener.Get(_btnRewardGet).onClick = obj =>
        {
            // Any state other than 1 prompts for a purchase; on "yes" the shop opens before this
            // popup hides.
            if (PlayerPrefs.GetInt("FirstRecharge", 0) != 1)
            {
                UIManager.GetInstance()
                .ShowMessageBox("充值购买任意金额的钻石后即可领取奖励，是否要去购买钻石？", "是", (go) =>
                {
                    ShowWindowData showData = new ShowWindowData();
                    showData.objUserData = 50000;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, showData);

                    UIManager.GetInstance().HideWindow(windowID);
                    UIManager.GetInstance().CloseMessageBox();
                }, "否", (go) =>
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
            else
            {
                // Writes 2 before granting, which disables the reward button on the next
                // ShowWindow.
                PlayerPrefs.SetInt("FirstRecharge", 2);
                GetRewardItem();
                UIManager.GetInstance().HideWindow(windowID);
            }
        };

        UIEventListener.Get(_btnClose).onClick = obj =>
        {
            UIManager.GetInstance().HideWindow(windowID);
        };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.WindowType = UIWindowType.PopUp;

        windowData.WindowShowMode = UIWindowShowMode.DoNothing;

        windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
    }

    public override void ShowWindow(object userData = null)
    {
        base.ShowWindow(userData);

        // The reward button stays enabled unless the reward was claimed; the recharge button stays
        // enabled only while the state is 0.
        _btnRewardGet.GetComponent<UIButton>().isEnabled = PlayerPrefs.GetInt("FirstRecharge", 0) == 2 ? false : true;
        _btnReCharge.GetComponent<UIButton>().isEnabled = PlayerPrefs.GetInt("FirstRecharge", 0) == 0;
        EnterAnimation(() => { });
    }

    /// <summary>
    /// Deactivates the popup and runs finishCallback only once the scale-down finishes.
    /// </summary>
    public override void HideWindow(System.Action finishCallback)
    {
        QuitAnimation(() =>
        {
            NGUITools.SetActive(gameObject, false);
            if (finishCallback != null)
            {
                finishCallback();
            }
        });
    }

    public void EnterAnimation(EventDelegate.Callback callback)
    {
        if (_tweenScale == null)
        {
            _tweenScale = gameObject.GetComponentInChildren<TweenScale>();
        }

        // EventDelegate.Set replaces the previous callback, so only the latest enter or quit
        // callback runs when the tween finishes.
        _tweenScale.PlayForward();
        EventDelegate.Set(_tweenScale.onFinished, callback);
    }

    public void QuitAnimation(EventDelegate.Callback callback)
    {
        if (_tweenScale == null)
        {
            _tweenScale = gameObject.GetComponentInChildren<TweenScale>();
        }

        _tweenScale.PlayReverse();
        EventDelegate.Set(_tweenScale.onFinished, callback);
    }

    public void ResetAnimation()
    {
        if (_tweenScale != null)
        {
            _tweenScale.ResetToBeginning();
        }
    }

    /// <summary>
    /// Rewards stack on any existing PlayerPrefs value of each ProductKey, then GoldUpdate is
    /// raised once for all rows.
    /// </summary>
    private void GetRewardItem()
    {
        var dictionary = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(1);

        foreach (var pair in dictionary)
        {
            var name = pair.Value.ProductKey;
            PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + pair.Value.count);
        }

        NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
    }
}
