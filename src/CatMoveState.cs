/*
 * Ground movement. The unit scans ahead along its facing direction for something to attack and
 * walks the character controller along x until the chosen hit point is within attackRange. It then
 * stores the target and the point and switches to the attack state. It only moves or searches
 * while grounded, and it searches again only when the stored target is missing or inactive.
 */
using UnityEngine;

// 地面移动状态
public class CatMoveState : MoveState
{
	public CatMoveState() : base() {}
	
	public override void Enter (ViewUnit owner, StateParam param)
	{
		base.Enter(owner, param);
		SearchTarget();
	}
	
	protected void SearchTarget() /// 寻找敌人
	{
		// Each range stays 0 when its ray misses, so 0 means no hit for the rest of the search.
		float blockRange = 0, militaryRange = 0, airRange = 0;
		_goTarget = null;
		_vecTarget = Vector3.zero;
		
		//防卫建筑 障碍物的需要特殊处理
		if(Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, owner.attackRadius, 51200)) {
			blockRange = Vector3.Distance(hitInfo.point, m_tranUnit.position);
		}
		if(blockRange != 0) {// 寻找到了防卫建筑
			// A hit without a ViewUnit is treated as part of a larger object, so its parent
			// becomes the target.
			if(hitInfo.transform.gameObject.GetComponent<ViewUnit>()) {
				_goTarget = hitInfo.transform.gameObject;
			}else {
				_goTarget = hitInfo.transform.parent.gameObject;
			}
			_vecTarget = hitInfo.point;
		}
		
		if(Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, owner.attackRadius, (int)Layers.RoomWall)) {
			militaryRange = Vector3.Distance(hitInfo.point, m_tranUnit.position);
		}
		if(militaryRange != 0) {
			// Example: blockRange 10, militaryRange 4, radius 1 and attackRange 2 give 10 - 3 = 7
			// > 2, so the nearer wall replaces the farther hit.
			if(blockRange - (militaryRange - owner.radius) > attackRange || blockRange <= 0) {
				_goTarget = hitInfo.transform.parent.gameObject;
				_vecTarget = hitInfo.point;
			}
		}
		
		// 胶囊碰撞的空中单位
		if(Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, 200, (int)Layers.Obstacle)) {
			airRange = Vector3.Distance(hitInfo.point, m_tranUnit.position);
		}
		
		if(airRange > 0) {
			// Keeps the earlier choice when it is nearer than the air hit.
			if(_goTarget != null && airRange > Vector3.Distance(_vecTarget, m_tranUnit.position)) {
				return;
			}
			_goTarget = hitInfo.transform.parent.gameObject;
			_vecTarget = hitInfo.point;
			// A wall between the unit and the air hit takes precedence over the air hit.
			if(Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, airRange, (int)Layers.RoomWall)) {
				_goTarget = hitInfo.transform.parent.gameObject;
				_vecTarget = hitInfo.point;
			}
		}
		
		//什么都没找到的情况
		if(blockRange < 0.00001f && militaryRange < 0.00001f && airRange < 0.00001f) {
			_goTarget = null;
		}
	}
	
	public override void Excute (ViewUnit owner, float time)
	{
		if(!owner.CController.isGrounded) {
			return;
		}
		
		// No target yet, or one that has been deactivated, triggers a new search.
		if(_goTarget == null || !_goTarget.activeSelf) {
			SearchTarget();
		}
		
		// Distance is measured to the stored hit point, not to the target's current position.
		if(_goTarget != null && Vector3.Distance(owner.transform.position, _vecTarget) <= attackRange) {
			// Targets and param are set before ChangeState because AttackState.Enter reads
			// GetTarget(0) and param.targetPos.
			owner.UnitFsm.SetTargets(new GameObject[]{_goTarget});
			StateParam param = new StateParam();
			param.targetPos = _vecTarget;
			owner.UnitFsm.ChangeState(owner.GetState(StateEnum.State_Attack), param);
		} else {
			_direction = Vector3.zero;
			_direction.x = (int)dir * _speed * Time.deltaTime;
			owner.CController.Move(_direction);
		}
	}
}
