/*
 * Base for tower attack AI. Init stores the fire node, bullet model, range and interval, and
 * Active(target) enables the component and locks onto the target. Update then aims and fires once
 * per interval while the game is in play, and calls JobFinished once the subclass rejects the
 * target.
 */
using UnityEngine;

//防御ai
public abstract class DefenseAIAttack : DefenseAIBase  {

	//子弹的prefab
	protected ModelBullet _modelBullet;
	protected Transform _creatNode;
	//最近的游戏物体
	protected GameObject _closetGameObject;
	//瞄准目标
	protected Transform _attackTarget;
	protected Vector3 _alertPoint;
	protected float _alertRange;
	//上次攻击时间
	private float _lastAttackTime;
	private float _attackInterval;


	protected abstract bool AimTarget();
	//攻击时的回调
	protected abstract void AttackTarget();
	//检查目标是否有效
	protected abstract bool CheckTargetAvailable();

	public void Init( Transform node , ModelBullet modelBullet , float alertRange , float interval)
	{
		_creatNode = node;
		_modelBullet = modelBullet;
		_alertRange = alertRange;
		_attackInterval = interval;
	}

	public void Active( GameObject target)
	{
		Active();
		_closetGameObject = target;
		_attackTarget = target.transform;
		// A target lower than this tower gets an alert point 1.5 units above it; the subclasses'
		// range checks read this point.
		if( _attackTarget.position.y < this.transform.position.y ) {
			_alertPoint = _attackTarget.position + new Vector3(0 , 1.5f , 0);
		} else {
			_alertPoint = _attackTarget.position;
		}
	}

	private void Update()
	{
		if( ToolSingleton<ManagerGameState>.Instance.GameState != GameState.GS_Game_Play ) {
			return ;
		}
		//开炮时间//一定要先更新角度才能发射炮弹
		if( AimTarget() && (Time.time - _lastAttackTime) > _attackInterval ) {
			if( CheckTargetAvailable() ) {
				AttackTarget();
			//重新辨明目标位置
			if( _attackTarget.position.y < this.transform.position.y ) {
				_alertPoint = _attackTarget.position + new Vector3(0 , 1.5f , 0);
			} else {
				_alertPoint = _attackTarget.position;
			}
			_lastAttackTime = Time.time;
			} else {
				JobFinished();
			}
		}
	}
}
