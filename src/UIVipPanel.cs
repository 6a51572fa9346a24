/*
 * Shows the VIP purchase popup. The buy button asks for confirmation and starts a device payment.
 * OnCallBack, registered on Msg before the box opens, stores the VIP flag in PlayerPrefs when the
 * result is "0". The buy button and the success marker are set from that flag on every show and
 * after a successful payment. Open and close use a scale tween found under this object, and the
 * hide callback runs only after the reverse tween finishes.
 */
using UnityEngine;
using System;

public class UIVipPanel : UIBaseWindow,IWindowAnimation {

	private GameObject  btnBuy                      = null;
	private GameObject 	btnClose                    = null; 
	private TweenScale 	tweenScale                  = null;
	GameObject buySucceed						    = null;
    GameObject restoreBtn                           = null;
	
	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();

        ///窗体的ID
		windowID = WindowID.WindowID_VipPanel;
		InitWindowData();
        ///得到按钮
        this.btnBuy = GameUtility.FindDeepChild(gameObject, "recharge").gameObject;
		this.btnClose = GameUtility.FindDeepChild(gameObject, "close").gameObject;
		buySucceed = GameUtility.FindDeepChild(gameObject,"BuySucceed").gameObject;
        restoreBtn = GameUtility.FindDeepChild(gameObject,"reStore").gameObject;
		buySucceed.SetActive(false);

        ///买VIP的点击事件
		UIEventListener.Get( btnBuy ).onClick	= delegate(GameObject go) {

            // If the VIP flag is already set, the click does nothing and no purchase dialog opens.
            if (PlayerPrefs.GetInt("VIP",0) > 0)
                return;
            // The result handler is registered before the payment starts so that the payment
            // result reaches this panel.
            Msg.Instance.onCallBack = OnCallBack;
            UIManager.GetInstance().ShowMessageBox("是否花费人民币8元购买VIP特权", "购买", delegate(GameObject go1) {

                CallDeviceAPI.GetInStance().PayMoney("007", "8", 0);
                UIManager.GetInstance().CloseMessageBox();
            }, "取消", delegate(GameObject go1) {
                UIManager.GetInstance().CloseMessageBox();
            }, "VIP特权");
           

		};
        ///关闭窗体的按钮
		UIEventListener.Get (btnClose).onClick = delegate(GameObject go) {
			UIManager.GetInstance().HideWindow (windowID);
		};

        UIEventListener.Get(restoreBtn).onClick = delegate(GameObject go){
        };
	}


    private void OnCallBack(string str)
    { 
        // Any result other than "0" leaves the flag and the panel unchanged.
        if(str == "0")
        {
            PlayerPrefs.SetInt("VIP", 1);
            this.btnBuy.SetActive(PlayerPrefs.GetInt("VIP", 0) == 0);
            buySucceed.SetActive(PlayerPrefs.GetInt("VIP", 0) == 1);
            
            // Only in the select-attack-item state are the game window's selection and item list
            // refreshed. This is skipped when the game window is not found.
            if(ManagerGameState.Instance.GameState == GameState.GS_Select_AttackItem)
            {
                UIGame game = UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game) as UIGame;
                if (game)
                {
                    game.selectUI.UpdateVip();
                    game.tableUI.UpdateItemList();
                }
            }
            CallDeviceAPI.GetInStance().PayStat(8, 0);
        }      

    }

	public override void InitWindowData ()
	{
		base.InitWindowData ();
		windowData.WindowType = UIWindowType.PopUp;
		windowData.WindowShowMode = UIWindowShowMode.DoNothing;
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}
	
	public override void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
        ///刷新已经买过VIP的状态
		this.btnBuy.SetActive(PlayerPrefs.GetInt("VIP", 0) == 0);
		buySucceed.SetActive(PlayerPrefs.GetInt("VIP", 0) == 1);
		EnterAnimation( delegate {
		});
	}

	public override void HideWindow (Action callBack)
	{
		Action CallBack = callBack;
		QuitAnimation (
			delegate(){
				NGUITools.SetActive(gameObject, false);
				if (CallBack != null)
					CallBack();
			}
			);
	}
	
	#region IWindowAnimation 接口
	public void EnterAnimation(EventDelegate.Callback _callback)
	{
		if (null == this.tweenScale) {
			// The first TweenScale on this object or its children is cached on first use.
			// EventDelegate.Set then replaces any earlier finish callback.
			this.tweenScale	= gameObject.GetComponentInChildren<TweenScale> ();
		}
		this.tweenScale.PlayForward ();
		EventDelegate.Set(this.tweenScale.onFinished, _callback);
	}
	
	public void QuitAnimation( EventDelegate.Callback _callback )
	{
		if (null == this.tweenScale) {
			this.tweenScale	= gameObject.GetComponentInChildren<TweenScale> ();
		}
		this.tweenScale.PlayReverse ();
		EventDelegate.Set(this.tweenScale.onFinished, _callback);
	}

	public void ResetAnimation()
	{
		if (null != this.tweenScale) {
			this.tweenScale.ResetToBeginning ();
		}
	}
	#endregion
}
