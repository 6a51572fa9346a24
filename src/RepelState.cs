/*
 * Knocks a unit back in a straight line at 10 units per second, then returns it to the move state.
 * Enter fixes direction and distance, cutting the distance short at any hit on layers 16 or 17;
 * Excute counts the resulting time down and moves the controller each frame.
 */
using UnityEngine;

public class RepelState : StateBase<ViewUnit> {

	private Vector3 direction;
	private float distance;
	private float speed = 10;
	private float time;
	private Vector3 dir0;

	public RepelState () {
	
	}

	public override void Enter (ViewUnit owner, StateParam param) {
		// A zero targetPos means push straight away from target 0 along x only.
		if (param.targetPos != Vector3.zero) {
			// Used as given, so its length multiplies the per-frame step.
			direction = param.targetPos;
		} else {
			direction = owner.transform.position - owner.UnitFsm.GetTarget (0).transform.position;
			direction.z = 0;
			direction.y = 0;
            direction.Normalize();
		}
		// param.targetObj carries the push distance here, not a duration.
		distance = (float)param.targetObj;
		RaycastHit hit;
		if (Physics.Raycast (owner.transform.position, direction, out hit, distance, (1 << 16) | (1 << 17))) {
			distance = Vector3.Distance (hit.point, owner.transform.position);
		}
		// Distance 3 at speed 10 gives 0.3 s of movement.
		time = distance / speed;
	}

	public override void Excute (ViewUnit owner, float dealtaTime) {
		time -= dealtaTime;
		if (time < 0) {
			owner.UnitFsm.ChangeState (owner.GetState (StateEnum.State_Move), null);
		} else {
			dir0 = Vector3.zero;
			dir0 = direction * speed * dealtaTime;
			owner.CController.Move (dir0);
		}
	}
}
