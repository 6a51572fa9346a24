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
		// attackRange plus 0.5.
		return targetGameObject != null && 
			((targetController != null
			&& targetController.isMoving) ||
				(targetUnit != null
			&& targetUnit.alive)) &&
			Vector3.Distance (targetPosition, owner.transform.position) <= attackRange + 0.5f;
	}

	public IEnumerator DelayAttack (object param) {
		// A controller target takes damage at its position; a unit target takes it through its
		// model. Damage is a random value in the atkMin to atkMax range.
		if (targetController != null) {
			NotifyManager.RaiseEvent (EventTypes.UnitPunchAttack, targetPosition, Random.Range (atkMin, atkMax));
		} else if (targetUnit != null) {
			NotifyManager.RaiseEvent (EventTypes.UnitAttackUnit, targetUnit.MyModel, Random.Range (atkMin, atkMax));
		}
		yield break;
	}
}
