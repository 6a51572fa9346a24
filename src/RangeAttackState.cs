/*
 * Ranged attack that fires a bullet prefab from the asset factory at the current target after a
 * short delay. Enter runs the base setup, caches the transform and the model's bullet data, then
 * starts the first attack; AttackTarget schedules DelayFire on the shared timer, 0.8 s for units
 * tagged IcePenguin and 0.4 s for the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Core.Asset;

public class RangeAttackState : AttackState {

	private Transform myTrans;
	private ModelBullet modelBullet;

	public RangeAttackState () {
	
	}

	public override void Enter (ViewUnit owner, StateParam param) {
		base.Enter (owner, param);
		myTrans = owner.transform;
		modelBullet = ((ModelUnit)owner.MyModel).modelBullet;
		AttackTarget ();
	}

	protected override bool CheckTargetAvailable () {
		// An airborne shooter loses its target; the range check allows one unit beyond
		// distanceRange, measured to the target's last recorded position.
		if (!this.owner.CController.isGrounded) return false;
		return target != null && 
			((vb != null
			&& vb._isLive) ||
				(vu != null
			&& vu.isAlive)) &&
			Vector3.Distance (this.lastTargetPos, this.myTrans.position) <= distanceRange + 1;
	}

	protected override void AttackTarget () {
		base.AttackTarget ();
		if (owner.gameObject.tag.Equals ("IcePenguin")) {
			ToolSingleton<ManagerTimer>.Instance.addTimeCallBack (0.8f, DelayFire, null);
		} else {
			ToolSingleton<ManagerTimer>.Instance.addTimeCallBack (0.4f, DelayFire, null);
		}
	}

	public IEnumerator DelayFire (object param) {
		// A target destroyed during the wait (a restart clears the field) gets no bullet.
		if (!target) yield break;
		GameObject bullet = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset (modelBullet.BulletPath);
		// 避免object的awake和start在inited设置之前就执行
		bullet.SetActive (false);
		ViewUnitBullet bulletView = bullet.GetComponent<ViewUnitBullet> ();
		bulletView.Init (modelBullet);
		// The bullet starts at the shooter's position and is activated only after Init, position
		// and target are all set.
		bulletView.transform.position = myTrans.position;
		// Reads target when the timer fires, not when the attack began.
		bulletView.SetTarget (target.transform, lastTargetPos);
		bullet.SetActive (true);
		yield break;
	}
}
