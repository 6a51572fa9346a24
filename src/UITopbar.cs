/*
 * Keeps the fixed top bar. On awake it looks up the return, top-up, gold and stamina buttons once
 * and wires each one to open a window or raise an event. Each time the bar is shown, it resets the
 * diamond and gold counters from PlayerPrefs. Other windows push newer values through
 * SetDiamondCount and the gold setter.
 */
using UnityEngine;
using Core.MVC;

public class UITopbar : UIBaseWindow
{
	#region UI组件及变量
	private GameObject	returnBtn		= null;
	private UpdateNum	diamondCount	= null;
	private GameObject	topupBtn		= null;
	private UpdateNum	goldCount		= null;
	private GameObject	goldExchange	= null;
	private GameObject	staminaAdd		= null;
	#endregion

	#region Public
	override public void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_TopBar;

		base.InitWindowOnAwake();
		this.InitWindowData();

		this.returnBtn		= GameUtility.FindDeepChild( gameObject, "topleft/Return" ).gameObject;
		this.diamondCount	= GameUtility.FindDeepChild<UpdateNum>( gameObject, "topRight/Diamond" );
		this.topupBtn		= GameUtility.FindDeepChild( gameObject, "topRight/Diamond/button" ).gameObject;
		this.goldCount		= GameUtility.FindDeepChild<UpdateNum> ( gameObject, "topRight/Gold" );
		this.goldExchange	= GameUtility.FindDeepChild( gameObject, "topRight/Gold/add" ).gameObject;
		this.staminaAdd		= GameUtility.FindDeepChild( gameObject, "topRight/Stamina/add" ).gameObject;

		UIEventListener.Get(returnBtn).onClick	= delegate(GameObject obj) {
			UIManager.GetInstance().ReturnWindow();
		};
		UIEventListener.Get(topupBtn).onClick	= delegate(GameObject obj) {
			ShowWindowData data = new ShowWindowData();
			data.objUserData = 50000;
			UIManager.GetInstance().ShowWindow( WindowID.WindowID_Shop, data );
		};
		UIEventListener.Get(goldExchange).onClick = delegate(GameObject go){
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_MoneyExchange);
		};
		UIEventListener.Get(staminaAdd).onClick = delegate(GameObject go){
			// The stamina cap is the stored bonus plus the configured maximum. At or above the cap
			// the click does nothing. Otherwise a StaminaExchange event carries the configured
			// stamina amount.
			int maxStamina = PlayerPrefs.GetInt("55000", 0) + StaminaConfig.Instance().getInt("max");
			int curStamina = PlayerPrefs.GetInt("55001", 0);

			if( curStamina >= maxStamina)
			{
				return;
			}
			else
			{
				NotifyManager.RaiseEvent(EventTypes.StaminaExchange, StaminaConfig.Instance().getInt("staminaCount"));
			}
		};
	}

	override public void InitWindowData()
	{
		base.InitWindowData ();
		windowData.WindowType = UIWindowType.Fixed;
	}

	/// <summary>
	/// 刷新UI状态
	/// </summary>
	override public void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
		// Init here reloads both counters from stored values on every show, while the setters
		// below only update the displayed count.
		this.diamondCount.Init(PlayerPrefs.GetInt("50000"));
		this.goldCount.Init (PlayerPrefs.GetInt ("50001", 0));
	}

	/// <summary>
	/// 设置钻石数量
	/// </summary>
	public void SetDiamondCount(int num)
	{
		this.diamondCount.SetCount (num);
	}

	/// <summary>
	/// 某个局内购买时設置最新的金币数量
	/// </summary>
	public string gold
	{
		// int.Parse throws FormatException for a non-numeric value.
		set{ this.goldCount.SetCount( int.Parse (value) ); }
	}
	#endregion
}
