/*
 * Walks a ground unit along the x axis and hands it to the attack state once something on the
 * blocking layers comes within attack range ahead. Enter caches the transform, speed and attack
 * range from the unit's model, starts the looping move animation and calls FindDirection, which
 * raycasts left and right to pick a direction, pulls the unit back from a close blocker and turns
 * the body. Excute then runs each frame, but only while the character controller is grounded,
 * casting one ray of attackRange along the chosen direction before it moves.
 */
using UnityEngine;

public class MoveState : StateBase<ViewUnit> {
	/// <summary>
	/// Cast to int and used as the x factor for every ray and step along the chosen direction.
	/// </summary>
	protected UnitDirection dir;
	protected Transform m_tranUnit;
	protected int _maskBlock;
	protected Vector3 _direction;
	protected RaycastHit hitInfo;
	protected GameObject _goTarget;
	protected Vector3 _vecTarget;
	protected float _speed;
	protected float attackRange;

	public MoveState () {
		
	}

	public override void Enter(ViewUnit owner, StateParam param) {
		m_tranUnit = owner.transform;
		// Layers 11 and 14 through 18 together; the target ray in Excute and the side scans in
		// FindDirection both use this mask.
		_maskBlock = (1 << 11) | (1 << 14) | (1 << 15) | (1 << 16) | (1 << 17) | (1 << 18);
		_speed = ((ModelUnit)owner.MyModel).Speed;
		attackRange = ((ModelUnit)owner.MyModel).AttackRange;
		owner.PlayAnim (UnitAnimStates.move, true);
		this.FindDirection (owner);
	}

	public override void Excute(ViewUnit owner, float dealtaTime) {
		// While airborne the unit neither scans nor moves, so it cannot start an attack before
		// landing.
		if (!owner.CController.isGrounded) return;
		// 先判断前方会不会有攻击对象
		if (Physics.Raycast (m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, attackRange, _maskBlock)) {
			// A hit on a child collider resolves to its parent, so the target is either the object
			// carrying ViewUnit or the collider's parent.
			if (hitInfo.transform.gameObject.GetComponent<ViewUnit> ()) {
				this._goTarget = hitInfo.transform.gameObject;
			} else {
				this._goTarget = hitInfo.transform.parent.gameObject;
			}
			_vecTarget = hitInfo.point;
			// Targets are stored on the FSM before the change so they are in place when the attack
			// state is entered.
			owner.UnitFsm.SetTargets (new GameObject[]{ _goTarget });
			StateParam param = new StateParam ();
			param.targetPos = _vecTarget;
			// The hit point goes along as targetPos so the attack state knows where the contact was.
			owner.UnitFsm.ChangeState (owner.GetState (StateEnum.State_Attack), param);
			// Returning skips the move, so the unit does not step on the frame it starts
			// attacking.
			return;
		}
		_direction = Vector3.zero;
		// With speed 2 and a 0.02 s frame, a dir value of 1 moves 0.04 along x.
		_direction.x = (int)dir * _speed * Time.deltaTime;
		owner.CController.Move (_direction);
	}

	protected virtual void FindDirection (ViewUnit unit) {
		// 找出左右最近的物体
		float left;
		float right;
		RaycastHit h;
		// An unhit side keeps the full searchDistance, and the rules below compare against it to
		// mean nothing was found on that side.
		left = unit.searchDistance;
		right = unit.searchDistance;
		bool isLeftObstacle = false;
		bool isRightObstacle = false;
		if (Physics.Raycast (m_tranUnit.position, Vector3.left, out h, unit.searchDistance, _maskBlock)) {
			left = Vector3.Distance (m_tranUnit.position, h.point);
			if (h.transform.gameObject.layer == LayerMask.NameToLayer (Layers.Obstacle.ToString ())) {
				isLeftObstacle = true;
			} else if (Physics.Raycast (m_tranUnit.position, Vector3.left, out h, left, 1 << 17)) {
				left = Vector3.Distance (m_tranUnit.position, h.point);
				isLeftObstacle = true;
			}
		}
		if (Physics.Raycast (m_tranUnit.position, Vector3.right, out h, unit.searchDistance, _maskBlock)) {
			right = Vector3.Distance (m_tranUnit.position, h.point);
			if (h.transform.gameObject.layer == LayerMask.NameToLayer (Layers.Obstacle.ToString ())) {
				isRightObstacle = true;
			} else if (Physics.Raycast (m_tranUnit.position, Vector3.right, out h, right, 1 << 17)) {
				right = Vector3.Distance (m_tranUnit.position, h.point);
				isRightObstacle = true;
			}
		}
		if ((isLeftObstacle && isRightObstacle) || (!isLeftObstacle && !isRightObstacle)) {
			// Both sides or neither side blocked: the nearer side wins and a tie goes Right, e.g.
			// left 3 and right 5 gives Left.
			dir = left < right ? UnitDirection.Left : UnitDirection.Right;
		} else if (isLeftObstacle && !isRightObstacle && right != unit.searchDistance || !isLeftObstacle && isRightObstacle && left == unit.searchDistance) {
			dir = UnitDirection.Right;
		} else if (!isLeftObstacle && isRightObstacle && left != unit.searchDistance || isLeftObstacle && !isRightObstacle && right == unit.searchDistance) {
			dir = UnitDirection.Left;
		}

		// A layer 11 hit within the measured distance overrides the choice and turns toward it,
		// with the right side checked first.
		if (dir != UnitDirection.Right && Physics.Raycast (m_tranUnit.position, Vector3.right, out h, right, 1 << 11)) {
			dir = UnitDirection.Right;
		} else if (dir != UnitDirection.Left && Physics.Raycast (m_tranUnit.position, Vector3.left, out h, left, 1 << 11)) {
			dir = UnitDirection.Left;
		}
		// 如果左右距离相等，检测斜上方
		if (Mathf.Abs (left - right) <= 0.0001f && isLeftObstacle == isRightObstacle) {
			Quaternion q1 = Quaternion.AngleAxis (45, Vector3.back * -1);
			Vector3 d1 = q1 * Vector3.up;
			// A hit within 10 units on the ray tilted 45 degrees from straight up about the z axis
			// sends the unit Left.
			if (Physics.Raycast (m_tranUnit.position, d1, out h, 10, _maskBlock)) {
				dir = UnitDirection.Left;
			}
		}
		float frontRange = owner.frontDistance;
		if (owner.gameObject.tag.Equals ("Rabbit")) {
			frontRange = 3;
		}
		// 前方有阻挡时，调整位置
		if (Physics.Raycast (m_tranUnit.position, Vector3.right * (int)dir, out h, frontRange, (1 << 16) | (1 << 17))) {
			Vector3 pos1 = unit.gameObject.transform.position;
			pos1.x = (h.point - Vector3.right * (int)dir * frontRange).x;
			unit.gameObject.transform.position = pos1;
		}

		Transform bodyTrans = unit.skeletonAnimation.transform;
		// Left uses rightRotateY and Right uses leftRotateY; only the skeleton body turns, not the
		// root transform.
		Vector3 up = dir == UnitDirection.Left ? unit.rightRotateY : unit.leftRotateY;
		bodyTrans.eulerAngles = up;
	}
}
