using UnityEngine;

/// <summary>
/// Walk state: picks a side once on entry, then steps sideways each frame until something in range
/// along that side can be attacked.
/// </summary>
public class MoveState : StateBase<ViewUnit> {
	protected UnitDirection curDirection;
	protected Transform trans;
	protected int layerMask;
	protected Vector3 direction;
	protected RaycastHit hit;
	protected GameObject target;
	protected Vector3 targetPos;
	protected float speed;
	protected float attackRange;

	public MoveState () {
		
	}

	public override void Enter(ViewUnit owner, StateParam param) {
		trans = owner.gameTransform;
		// Layers 11 and 14 to 18 count as things to stop at; bit 17 is also probed alone and bits
		// 16 and 17 are the blockers used for snapping back.
		layerMask = (1 << 11) | (1 << 14) | (1 << 15) | (1 << 16) | (1 << 17) | (1 << 18);
		speed = ((ModelUnit)owner.MyModel).Speed;
		attackRange = ((ModelUnit)owner.MyModel).AttackRange;
		owner.PlayAnim (UnitAnimStates.move, true);
		this.FindDirection (owner);
	}

	public override void Excute(ViewUnit owner, float dealtaTime) {
		// No step and no probe while airborne, so a falling unit never starts an attack mid-air.
		if (!owner.controller.isGrounded) return;
		// 先判断前方会不会有攻击对象
		if (Physics.Raycast (trans.position, Vector3.right * (int)curDirection, out hit, attackRange, layerMask)) {
			// A hit collider may sit on a child object; the target handed on is the unit itself or
			// else the collider's parent.
			if (hit.transform.gameObject.GetComponent<ViewUnit> ()) {
				this.target = hit.transform.gameObject;
			} else {
				this.target = hit.transform.parent.gameObject;
			}
			targetPos = hit.point;
			owner.unitStateMachine.SetTargets (new GameObject[]{ target });
			StateParam param = new StateParam ();
			param.movePos = targetPos;
			// The hit point goes along as movePos so the attack state knows where the contact was.
			owner.unitStateMachine.ChangeState (owner.GetState (StateEnum.State_Attack), param);
			return;
		}
		direction = Vector3.zero;
		// UnitDirection is cast to int and used as the sign of x, so the walk depends on Left and
		// Right mapping to -1 and +1.
		direction.x = (int)curDirection * speed * Time.deltaTime;
		owner.controller.Move (direction);
	}

	/// <summary>
	/// Chooses a side from the nearest hits left and right; with no hit a side keeps searchDistance
	/// as its distance.
	/// </summary>
	protected virtual void FindDirection (ViewUnit unit) {
		// 找出左右最近的物体
		float left;
		float right;
		RaycastHit h;
		left = unit.searchDistance;
		right = unit.searchDistance;
		bool isLeftObstacle = false;
		bool isRightObstacle = false;
		if (Physics.Raycast (trans.position, Vector3.left, out h, unit.searchDistance, layerMask)) {
			left = Vector3.Distance (trans.position, h.point);
			if (h.transform.gameObject.layer == LayerMask.NameToLayer (Layers.Obstacle.ToString ())) {
				isLeftObstacle = true;
			} else if (Physics.Raycast (trans.position, Vector3.left, out h, left, 1 << 17)) {
				left = Vector3.Distance (trans.position, h.point);
				isLeftObstacle = true;
			}
		}
		if (Physics.Raycast (trans.position, Vector3.right, out h, unit.searchDistance, layerMask)) {
			right = Vector3.Distance (trans.position, h.point);
			if (h.transform.gameObject.layer == LayerMask.NameToLayer (Layers.Obstacle.ToString ())) {
				isRightObstacle = true;
			} else if (Physics.Raycast (trans.position, Vector3.right, out h, right, 1 << 17)) {
				right = Vector3.Distance (trans.position, h.point);
				isRightObstacle = true;
			}
		}
		// With both or neither side blocked, the nearer side wins; a tie goes Right.
		if ((isLeftObstacle && isRightObstacle) || (!isLeftObstacle && !isRightObstacle)) {
			curDirection = left < right ? UnitDirection.Left : UnitDirection.Right;
		} else if (isLeftObstacle && !isRightObstacle && right != unit.searchDistance || !isLeftObstacle && isRightObstacle && left == unit.searchDistance) {
			curDirection = UnitDirection.Right;
		} else if (!isLeftObstacle && isRightObstacle && left != unit.searchDistance || isLeftObstacle && !isRightObstacle && right == unit.searchDistance) {
			curDirection = UnitDirection.Left;
		}

		// A layer 11 hit within the measured distance overrides the choice above, checked Right
		// before Left.
		if (curDirection != UnitDirection.Right && Physics.Raycast (trans.position, Vector3.right, out h, right, 1 << 11)) {
			curDirection = UnitDirection.Right;
		} else if (curDirection != UnitDirection.Left && Physics.Raycast (trans.position, Vector3.left, out h, left, 1 << 11)) {
			curDirection = UnitDirection.Left;
		}
		// 如果左右距离相等，检测斜上方
		if (Mathf.Abs (left - right) <= 0.0001f && isLeftObstacle == isRightObstacle) {
			Quaternion q1 = Quaternion.AngleAxis (45, Vector3.back * -1);
			Vector3 d1 = q1 * Vector3.up;
			if (Physics.Raycast (trans.position, d1, out h, 10, layerMask)) {
				curDirection = UnitDirection.Left;
			}
		}
		float frontRange = owner.frontDistance;
		// Units tagged "Rabbit" keep 3 units of space instead of frontDistance.
		if (owner.gameObject.tag.Equals ("Rabbit")) {
			frontRange = 3;
		}
		// 前方有阻挡时，调整位置
		if (Physics.Raycast (trans.position, Vector3.right * (int)curDirection, out h, frontRange, (1 << 16) | (1 << 17))) {
			Vector3 pos1 = unit.gameObject.transform.position;
			pos1.x = (h.point - Vector3.right * (int)curDirection * frontRange).x;
			unit.gameObject.transform.position = pos1;
		}

		Transform bodyTrans = unit.ani.transform;
		// Facing Left uses rightRotateY and facing Right uses leftRotateY.
		Vector3 up = curDirection == UnitDirection.Left ? unit.rightRotateY : unit.leftRotateY;
		bodyTrans.eulerAngles = up;
	}
}
