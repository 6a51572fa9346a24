/*
 * Bootstraps the game once: the first instance survives scene loads, and later copies destroy
 * themselves in Awake. Start creates the core singletons and initialises the device API.
 * LoadConfigFinish loads the configs, stores the current time as LotteryTime and signals
 * UIManager, then initialises ManagerController and the main-scene controllers, in that order.
 */
using UnityEngine;
using Core.MVC;
using Core.Managers;
using LumenWorks.Framework.IO.Csv;
using System;

/// <summary>
/// manager main
/// </summary>
public class ManagerMain : MonoBehaviour {
	static bool _BManagerExist = false;

	void Awake() {
		// The static flag outlives scene loads, so any copy placed in a later scene is removed.
		if(_BManagerExist) {
			GameObject.Destroy(this.gameObject);
			return;
		}
		else {
			Application.targetFrameRate = 45;

			CoroutineManager.Init(this);

			_BManagerExist = true;
			DontDestroyOnLoad(this.gameObject);
		}
	}

	private bool bInitFinish = false;
	// Use this for initialization
	void Start () {
		//DataManager 内部加载数据
		DataManager m_DataManager = ToolSingleton<DataManager>.Instance;
		
		ManagerSound soundManager = ToolSingleton<ManagerSound>.Instance;

		ManagerTimer timeManager = ToolSingleton<ManagerTimer>.Instance;

		CallDeviceAPI.GetInStance().Initialization();
	}

	void LoadConfig() {
	}

	public static void LoadConfigFinish() {
		#region Load Stuff Exchange
		StuffExchange.Instance();
		#endregion
		
		#region Load Stamina Config
		StaminaConfig.Instance();
		#endregion
		
		#region Activity Config
		ActivityConfig.Instance();
		#endregion

		#region Lottery Config
		LotteryConfig.Instance();
		#endregion

		PlayerPrefs.SetString("LotteryTime", DateTime.Now.ToFileTime().ToString());
		
		UIManager.GetInstance().LoadFinish();
		
		ManagerController.Instance.Init();
		ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_MainScene);
	}
}
