/*
 * Runs a level battle as a BattleBase subclass reached through a static Instance that Awake sets.
 * Init picks the background by progress and records the current level in SaveSceneLevel, from
 * which NextLevel and Restart build the scene id passed to the battlefield model. Both rebuild the
 * model between releasing and re-initialising the battlefield controllers, then raise a
 * scene-change event. GameOver has ManagerTimer call ShowResult two seconds later, and
 * ReturnUILevel tears down the battle and returns to the level scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Asset;
using Core.MVC;

public class ManagerBattlefield : BattleBase {
	private static ManagerBattlefield _Instance;
	public static ManagerBattlefield Instance {
		get {
			return _Instance;
		}
	}

	private int SaveSceneLevel;

	// The enemy being looked over; UIGame hides the castle level label while it is set. Nothing
	// sets it yet, so it stays null.
	public GameObject LookEnemy;

	#region Battle_API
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
		// Progress of 10 or more switches to the second background prefab.
		if(ToolSingleton<LevelManager>.Instance.passMapLevel >= 10) {
			route = "BackGround/Prefab/BackGround4";
		}

		GameObject go = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(route);
		go.transform.parent = this.transform;
		this.SaveSceneLevel = ToolSingleton<LevelManager>.Instance.CurrentLevel;
		ToolSingleton<ManagerGameState>.Instance.State = GameState.GS_Select_AttackItem;
	}

	public void NextLevel() {
		// At the maximum level there is no next level, so nothing changes.
		if(this.SaveSceneLevel >= ToolSingleton<LevelManager>.Instance.GetMaxLevel()) {
			return;
		}
		// Scene ids add 1000 in general mode and 2000 otherwise, so from level 5 in general mode
		// the next id checked is 1006.
		int num = this.SaveSceneLevel + (UILevelWindow.IsGeneral() ? 1000 : 2000) + 1;

		// The lock window appears only when the next level is the furthest reached and its unlock
		// condition fails, and it receives that id.
		if(ToolSingleton<LevelManager>.Instance.passMapLevel == SaveSceneLevel + 1
		   && !ToolSingleton<LevelManager>.Instance.UnlockCondition(num)) {
			ShowWindowData swd = new ShowWindowData();
			swd.objUserData = num;
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_LevelLock, swd);
			return;
		}

		this.SaveSceneLevel++;
		ToolSingleton<LevelManager>.Instance.CurrentLevel = this.SaveSceneLevel;
		mIsBattleOver = false;

		int scene = this.SaveSceneLevel + (UILevelWindow.IsGeneral() ? 1000 : 2000);

		// Unlike Restart, NextLevel destroys the model and cleans loaded assets before rebuilding.
		ModelBattlefield.Instance.DestorySelf();
		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

		ToolSingleton<AssetPrefabFactory>.Instance.Clean();

		ModelBattlefield.Instance.Init(scene.ToString());
		ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, 
		                         new System.Object[] { SceneNames.SceneBattlefield, string.Empty });
	}

	public override void Restart() {
		base.Restart();

		int scene = this.SaveSceneLevel + (UILevelWindow.IsGeneral() ? 1000 : 2000);

		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

		ModelBattlefield.Instance.Init(scene.ToString());

		ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, 
		                         new System.Object[] { SceneNames.SceneBattlefield, string.Empty });
	}

	public void ReturnUILevel() {
		ModelBattlefield.Instance.DestorySelf();
		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

		ToolSingleton<AssetPrefabFactory>.Instance.Clean();

		NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, 
		                         new System.Object[] { SceneNames.SceneLevel, "Level" });
	}

	public override void GameOver() {
		base.GameOver();

		// ShowResult matches the timer callback shape, taking a user object and returning
		// IEnumerator.
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(2.0f, ShowResult, null);
	}

	public IEnumerator ShowResult(System.Object o) {
		ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

		// The unlock reward window appears only after a win, when the map names something to
		// unlock, and the level played is the furthest reached. Replays get the plain result.
		if(ModelBattlefield.Instance.modelBattle.CastleWin
		   && ModelBattlefield.Instance.modelCastle.UnlockMilitary() != string.Empty
		   && ToolSingleton<LevelManager>.Instance.CurrentLevel == ToolSingleton<LevelManager>.Instance.passMapLevel) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Unlock, null);
			string assetName = ModelBattlefield.Instance.modelCastle.UnlockMilitary();

			UIUnlock UIU = UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Unlock) as UIUnlock;
			UIU.SetIcon(assetName);
		}
		else {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result, null);
		}
		yield break;
	}

	#endregion
}
