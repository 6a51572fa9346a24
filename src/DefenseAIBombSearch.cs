/*
 * Once per check interval, collects into _targets every active collider on the target mask within
 * the alert range of the check node, skipping box colliders. SearchTarget always returns true, so
 * each check ends with JobFinished, which disables this component and calls the finish callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefenseAIBombSearch : DefenseAIBase  {
	//接受的碰撞为目标
	public List<GameObject> _targets;
	//目标个数
	public int _searchNum;
	//检查点
	protected Transform _creatNode;
	protected float _alertRange;
	//包含怪物的层级
	protected int _targetsMask;
	//索敌时间
	private float _lastCheckTime;
	private float _checkInterval;

	public void Init( Transform node , float alertRanges , float interval , int targetsLayer )
	{
		_creatNode = node;
		_alertRange = alertRanges;
		_checkInterval = interval;
		_targetsMask = targetsLayer;
	}


	private void Update()
	{
		if( ( Time.time - _lastCheckTime) > _checkInterval ) {
			if( SearchTarget() ) {
				JobFinished();
			}
			_lastCheckTime = Time.time;
		}
	}

	private Collider[] colliders;
	protected bool SearchTarget()
	{
		colliders = Physics.OverlapSphere( _creatNode.position , _alertRange , _targetsMask);
		_targets.Clear();
		if( colliders.Length != 0 ) {
			//添加目标
			for( int i = 0 ; i < colliders.Length ; ++ i ) {
				if( !colliders[ i ].gameObject.activeSelf ) {
					continue ;
				}
				// The test compares the exact type name, so only colliders whose runtime type is
				// BoxCollider are skipped.
				if( colliders[i].GetType().Name.Equals("BoxCollider") ) {
					continue ;
				}
				_targets.Add( colliders[ i ].gameObject);
			}
		}
		return true;
	}
}
