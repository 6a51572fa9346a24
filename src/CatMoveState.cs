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
	
	/// <summary>
	/// Buildings are searched first, then units, then air units. A unit takes over from a building
	/// when it is closer by more than the attack distance after allowing for the military radius.
	/// </summary>
	protected void SearchTarget() /// 寻找敌人
	{
		float blockRange = 0, militaryRange = 0, airRange = 0;
		attackTarget = Vector3.zero;
		
		//防卫建筑 障碍物的需要特殊处理
		if(Physics.Raycast(myPos.position, Vector3.right * (int)nowDirection, out hitInfo, owner.searchRange, 51200)) {
			blockRange = Vector3.Distance(hitInfo.point, myPos.position);
		}
		if(blockRange != 0) {// 寻找到了防卫建筑
			if(hitInfo.transform.gameObject.GetComponent<ViewUnit>()) {
				attackTargetObj = hitInfo.transform.gameObject;
			}else {
				attackTargetObj = hitInfo.transform.parent.gameObject;
			}
			attackTarget = hitInfo.point;
		}
		
		if(Physics.Raycast(myPos.position, Vector3.right * (int)nowDirection, out hitInfo, owner.searchRange, 65536)) {
			militaryRange = Vector3.Distance(hitInfo.point, myPos.position);
		}
		if(militaryRange != 0) {
			if(blockRange - (militaryRange - owner.militaryRadius) > distanceWithAtkObj || blockRange <= 0) {
				attackTargetObj = hitInfo.transform.parent.gameObject;
				attackTarget = hitInfo.point;
			}
		}
		
		// 胶囊碰撞的空中单位
		if(Physics.Raycast(myPos.position, Vector3.right * (int)nowDirection, out hitInfo, 200, 131072)) {
			airRange = Vector3.Distance(hitInfo.point, myPos.position);
		}
		
		if(airRange > 0) {
			// An air unit farther than the target already chosen is ignored.
			if(attackTargetObj != null && airRange > Vector3.Distance(attackTarget, myPos.position)) {
				return;
			}
			attackTargetObj = hitInfo.transform.parent.gameObject;
			attackTarget = hitInfo.point;
			// A ground unit in front of the air target is preferred.
			if(Physics.Raycast(myPos.position, Vector3.right * (int)nowDirection, out hitInfo, airRange, 65536)) {
				attackTargetObj = hitInfo.transform.parent.gameObject;
				attackTarget = hitInfo.point;
			}
		}
		
		//什么都没找到的情况
		if(blockRange < 0.00001f && militaryRange < 0.00001f && airRange < 0.00001f) {
			attackTargetObj = null;
		}
	}
	
	public override void Excute (ViewUnit owner, float time)
	{
		// Does nothing in the air, so a falling unit neither searches nor moves.
		if(!owner.controller.isGrounded) {
			return;
		}
		
		// A target that has been deactivated triggers a new search.
		if(attackTargetObj != null && !attackTargetObj.activeSelf) {
			SearchTarget();
		}
		
		// The target is handed to the attack state through the brain's target list and targetPos.
		if(attackTargetObj != null && Vector3.Distance(owner.transform.position, attackTarget) <= distanceWithAtkObj) {
			owner.brain.SetTargets(new GameObject[]{attackTargetObj});
			StateParam param = new StateParam();
			param.targetPos = attackTarget;
			owner.brain.ChangeState(owner.GetState(StateEnum.State_Attack), param);
		} else {
			velocity = Vector3.zero;
			velocity.x = (int)nowDirection * moveSpeed * Time.deltaTime;
			owner.controller.Move(velocity);
		}
	}
}
