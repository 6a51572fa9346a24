using UnityEngine;
using Core.Asset;

/// <summary>
/// Freeze: stops the animation for param.targetObj seconds with an effect shown over the unit, then
/// returns to walking.
/// </summary>
public class StopMoveState : StateBase<ViewUnit> {

	private float time = 0;

	public StopMoveState () {
	
	}

	public override void Enter (ViewUnit owner, StateParam param) {
		time = (float)param.targetObj;
		// Exit sets the animation speed back to 1, so any way out of this state resumes it.
		owner.skeletonAnimation.timeScale = 0;
		string url = "Bullet/Prefab/";
		url += "effect_duyepao";
		GameObject effectObject = ToolSingleton<AssetPrefabFactory> .Instance.GetInvisibleAsset (url);
		ViewFrozenEffect viewEffect = effectObject.GetComponent<ViewFrozenEffect> ();
		// The effect receives the same duration, so it lasts as long as the freeze.
		viewEffect.Init (time, url, null);
		viewEffect.transform.position = owner.gameObject.transform.position;
		effectObject.SetActive (true);
	}

	public override void Exit (ViewUnit owner) {
		owner.skeletonAnimation.timeScale = 1;
	}
	
	public override void Excute(ViewUnit owner, float dealtaTime) {
		time -= dealtaTime;
		if (time < 0) {
			owner.UnitFsm.ChangeState(owner.GetState(StateEnum.State_Move), null);
		}
	}
}
