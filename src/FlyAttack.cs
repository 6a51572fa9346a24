/*
 * Ranged attack state. Each swing from AttackState also schedules DelayFire through the timer
 * manager. DelayFire takes a pooled bullet, loads the cached bullet model into it and aims it at
 * the target's position at firing time.
 */
using UnityEngine;
using System.Collections;
using Core.Asset;

public class FlyAttack : AttackState
{
	ModelBullet bulletModel;
	
	public FlyAttack() : base(){}
	
	public override void Enter (ViewUnit owner, StateParam param)
	{
		base.Enter(owner, param);
		bulletModel = (owner.MyModel as ModelUnit).modelBullet;
	}
	
	protected override bool CheckTargetAvailable()
	{
		// Distance is measured from the point stored at entry, with 0.5 of slack: a range of 5
		// accepts up to 5.5.
		return target != null && (vb && vb._isLive || vu && vu.isAlive) && Vector3.Distance(lastTargetPos, owner.transform.position) <= distanceRange + 0.5f;
	}
	
	/// <summary> 攻击目标 /// </summary>
	protected override void AttackTarget()
	{
		base.AttackTarget();
		// 发射一枚子弹 发射特效放在动画帧事件中
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(1, DelayFire);
	}
	
	public IEnumerator DelayFire(object o)
	{
		// 子弹对象池 只能是对象池生成
		GameObject obj = AssetPrefabFactory.Instance.GetAsset(bulletModel.BulletPath);
		// The bullet is kept inactive during setup and activated after SetTarget, so its Update
		// starts with a target.
		obj.SetActive(false);
		ViewUnitBullet view= obj.GetComponent<ViewUnitBullet>();
		view.Init(bulletModel);
		view.transform.position = owner.onMountPoint.position;
		view.SetTarget(target.transform, target.transform.position);
		obj.SetActive(true);
		yield break;
	}
}
