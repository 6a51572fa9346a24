/*
 * Base for attack states. Enter caches the owner's attack stats, plus the target and point passed
 * in through UnitFsm.GetTarget(0) and the StateParam. Excute calls AttackTarget once the swing
 * interval has passed, if the subclass still accepts the target, and otherwise hands the unit back
 * to the move state. SubAttackSpeed lengthens that interval and slows the animation until Excute
 * ends the slow.
 */
using UnityEngine;

public abstract class AttackState : StateBase<ViewUnit> /// 攻击状态
{
	protected float lastAttackTime;
	protected float attackSpeed;
	protected float distanceRange; // 和目标之间的有效攻击距离
	protected int atnIdx;
	protected int atkType;
	protected GameObject target;
	protected ViewBlock vb;
	protected ViewUnit vu;
	protected Vector3 lastTargetPos;
	protected int _fMin; // 伤害随机范围(含攻击加成)
	protected int _fMax;

	bool isAttackSpeedSlow;
	float subSlowTime;
	float subTime;
	float subSpeedVal;
	
	protected abstract bool CheckTargetAvailable();
	
	// 返回攻击状态
	public override void Enter (ViewUnit owner, StateParam param)
	{
		attackSpeed = (owner.MyModel as ModelUnit).AttackSpeed;
		distanceRange = (owner.MyModel as ModelUnit).AttackRange;
		atnIdx = (owner.MyModel as ModelUnit).atnIndex;
		atkType = (owner.MyModel as ModelUnit).attackType;
		_fMin = (owner.MyModel as ModelUnit).Atk;
		_fMax = (owner.MyModel as ModelUnit).MaxAtk;
		
		target = owner.UnitFsm.GetTarget(0);
		vb = target.GetComponent<ViewBlock>();
		vu = target.GetComponent<ViewUnit>();
		// param must be non-null here: the move state passes the hit point, while SetCurrentState
		// enters states with null.
		lastTargetPos = param.targetPos;
	}
	
	// 停止播放攻击特效
	public override void Exit(ViewUnit owner)
	{
		if(owner.orderTag) {owner.orderTag.gameObject.SetActive(false);}
	}
	
	/// <summary>
	/// Swings once more than attackSpeed + subTime has passed since the last swing; with
	/// attackSpeed 1 and no slow, that is over 1 s. lastAttackTime is not reset in Enter.
	/// </summary>
	public override void Excute (ViewUnit owner, float time)
	{
		// 检测目标生命 距离
		if (Time.time - lastAttackTime > attackSpeed + subTime) {
			if(CheckTargetAvailable()) {
				AttackTarget();
			} else { // 寻找敌人
				owner.UnitFsm.ChangeState(owner.GetState(StateEnum.State_Move), null);
			}
		}
		
		if(isAttackSpeedSlow) {
			if(Time.time - subSlowTime > subSpeedVal) {
				isAttackSpeedSlow = false;
				subTime = 0;
				owner.skeletonAnimation.timeScale = 1;// 攻速减慢是通过调整动画速率完成的
			}
		}
	}
	
	/// <summary>
	/// Relies on the owner field, which the state machine sets before Enter. Stats are read again
	/// on each swing, so model changes apply to the next hit.
	/// </summary>
	protected virtual void AttackTarget()
	{
		lastAttackTime = Time.time;
		atkType = (owner.MyModel as ModelUnit).attackType;
		atnIdx = (owner.MyModel as ModelUnit).atnIndex;
		_fMin = (owner.MyModel as ModelUnit).Atk;
		_fMax = (owner.MyModel as ModelUnit).MaxAtk;
		
		if(owner.orderTag) {
			// Turning the tag off and on again makes Unity run its disable and enable again, so it
			// restarts on every swing.
			owner.orderTag.gameObject.SetActive(false);
			owner.orderTag.gameObject.SetActive(true);
		}
		
		owner.PlayAnim(UnitAnimStates.attack, false);
		ToolSingleton<ManagerSound>.Instance.PlaySound(owner.GetSound(UnitAnimStates.attack));
	}
	
	/// <summary> 减慢 攻击速度 /// </summary>
	public void SubAttackSpeed(float percent, float time)
	{
		// A slow that is already running is neither extended nor replaced.
		if(isAttackSpeedSlow) return;
		
		subSlowTime = Time.time;
		isAttackSpeedSlow = true;
		subSpeedVal = time;
		// Example: attackSpeed 1 and percent 0.5 give subTime 1.5, so Excute waits 2.5 s between
		// swings and the animation runs at 0.5 until time seconds have passed.
		subTime = attackSpeed + attackSpeed * percent;// 降低的攻击速度时间
		owner.skeletonAnimation.timeScale =  1 - percent;// 攻速减慢是通过调整动画速率完成的
	}
	
	public bool IsSubSpeed 
	{
		get{return isAttackSpeedSlow;}
	}
}
