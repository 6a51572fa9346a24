/*
 * Runs an activity battle as a BattleBase subclass reached through a static Instance that Awake
 * sets. Init attaches the background prefab and queues the item-selection state. Restart releases
 * the activity controllers, rebuilds the battlefield, re-initialises the controllers and raises a
 * scene-change event. GameOver waits two seconds, then ShowResult releases the controllers and
 * opens the result window. ReturnUIActivity tears down the battlefield and loaded assets and asks
 * for the level scene.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;

public class ManagerActivity : BattleBase {
	private static ManagerActivity _Instance;
	public static ManagerActivity Instance {
		get {
			return _Instance;
		}
	}

	#region BATTLE_API
	private void Awake() {
		_Instance = this;
		_Instance.Init();
	}
	
	// Use this for initialization
	void Start () {
		
	}

	public override void Init() {
		base.Init();

		string route = "BackGround/Prefab/BackGround2";

		GameObject go = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(route);
		go.transform.parent = this.transform;

		ToolSingleton<ManagerGameState>.Instance.State = GameState.GS_Select_AttackItem;
	}

	public override void Restart() {
		base.Restart();

		// The activity index maps to the same controller list as the battlefield index, so this
		// releases those shared controllers.
		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Activity);

		// GameState reports the state ManagerGameState last applied, so this branch runs when
		// restarting after a finished game.
		if(ToolSingleton<ManagerGameState>.Instance.GameState == GameState.GS_Game_Over) {
			string[] maps = ActivityConfig.Instance().get(ToolSingleton<ManagerGameState>.Instance.TeamID, 
			                                              ToolSingleton<ManagerGameState>.Instance.TeamLevel, 
			                                              "mapId").Split('<');
			// The config value is split on '<' into map ids. For "a<b<c", Random.Range(0, 3)
			// yields 0, 1 or 2, so any of the three maps can be picked.
			int random = Random.Range(0, maps.Length);

			ModelBattlefield.Instance.Init(maps[random]);
		}
		else {
			ModelBattlefield.Instance.Init(ModelBattlefield.Instance.CurEditBattlefield);
		}

		ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_Activity);

		// The second argument carries the team as "id|level", for example "3|2".
		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, 
		                         new System.Object[] { SceneNames.SceneActivity, ToolSingleton<ManagerGameState>.Instance.TeamID.ToString() + "|" + ToolSingleton<ManagerGameState>.Instance.TeamLevel.ToString() });
	}

	public override void GameOver() {
		base.GameOver();

		// Invoke calls ShowResult by name after two seconds.
		this.Invoke("ShowResult", 2);
	}

	private void ShowResult() {
		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Activity);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_ActivityResult, null);
	}
	#endregion

	public void ReturnUIActivity() {
		ModelBattlefield.Instance.DestorySelf();
		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Activity);

		ToolSingleton<AssetPrefabFactory>.Instance.Clean();

		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, 
		                         new System.Object[] { SceneNames.SceneLevel, "Activity" });
	}
}
