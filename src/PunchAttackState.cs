using UnityEngine;
using System.Collections;
using Core.MVC;

/// <summary>
/// Attack that deals damage 1.5 seconds after the attack begins, through an event rather than a
/// projectile.
/// </summary>
public class PunchAttackState : AttackState {

	public PunchAttackState () {

	}

	protected override void AttackTarget () {
		base.AttackTarget ();
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack (1.5f, DelayAttack, null);
	}

	protected override bool CheckTargetAvailable () {
		// Target stays valid while it exists, is a moving controller or a live unit, and is within
		// distanceRange plus 0.5.
		return target != null && 
			((vb != null
			&& vb._isLive) ||
				(vu != null
			&& vu.isAlive)) &&
			Vector3.Distance (lastTargetPos, owner.transform.position) <= distanceRange + 0.5f;
	}

	public IEnumerator DelayAttack (object param) {
		// A controller target takes damage at its position; a unit target takes it through its
		// model. Damage is a random value in the _fMin to _fMax range.
		if (vb != null) {
			NotifyManager.RaiseEvent (EventTypes.UnitPunchAttack, lastTargetPos, Random.Range (_fMin, _fMax));
		} else if (vu != null) {
			NotifyManager.RaiseEvent (EventTypes.UnitAttackUnit, vu.MyModel, Random.Range (_fMin, _fMax));
		}
		yield break;
	}
}
