/*
 * Holds the unit in place and looks straight down for something to attack. SearchTarget probes 1
 * unit downward from 0.1 right of the unit, then from the unit itself; a hit with a parent becomes
 * the target and switches the FSM to the attack state with the hit point, while a parentless hit
 * or no hit leaves the unit idle. Excute repeats the search each grounded frame until a target is
 * set.
 */
using UnityEngine;

public class SuslikMoveState : StateBase<ViewUnit> {

	private GameObject target;
	private Vector3 targetPos;
	private Transform myTrans;

	public SuslikMoveState () {
	
	}

	public override void Enter (ViewUnit owner, StateParam param) {
		myTrans = owner.transform;
		SearchTarget ();
	}

	private bool GetTarget (Vector3 origin) {
		RaycastHit hit;
		if (Physics.Raycast (origin, Vector3.down, out hit, 1)) {
			// A parentless hit still reports found, so the second probe is skipped and the unit
			// idles.
			if (hit.transform.parent == null) {
				owner.PlayAnim (UnitAnimStates.idle, true);
				return true;
			}
			if (hit.transform.gameObject.GetComponent<ViewUnit> ()) {
				target = hit.transform.gameObject;
			} else {
				target = hit.transform.parent.gameObject;
			}
			targetPos = hit.point;

			owner.UnitFsm.SetTargets (new GameObject[]{ target });
			StateParam param = new StateParam ();
			param.targetPos = targetPos;
			owner.UnitFsm.ChangeState (owner.GetState (StateEnum.State_Attack), param);
			return true;
		}
		return false;
	}

	private bool SearchTarget () {
		target = null;
		Vector3 trans = new Vector3 (myTrans.position.x + 0.1f, myTrans.position.y, myTrans.position.z);
		// The probe at the unit's own position runs only when the offset probe hits nothing.
		if (!GetTarget (trans)) {
			GetTarget (myTrans.position);
		}
		if (target == null) {
			owner.PlayAnim (UnitAnimStates.idle, true);
		}
		return true;
	}

	public override void Excute(ViewUnit owner, float dealtaTime) {
		if (!owner.CController.isGrounded) return;

		if (target == null) {
			SearchTarget ();
		}
	}
}
