/*
 * Fires without aiming: AimTarget is always true, so a shot depends only on the interval and on
 * CheckTargetAvailable. That check needs a live target and the fire node within alert range of the
 * alert point. Each shot places a pooled bullet at the fire node and aims it before activating it.
 */
using UnityEngine;
using Core.Asset;

//亚基巴德攻击
public class DefenseAIArchibaldAttack : DefenseAIAttack  {

	protected override bool AimTarget()
	{
		return true;
	}

	protected override void AttackTarget()
	{
		
		GameObject bullet = ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(_modelBullet.BulletPath);
		ViewDefenseBullet bulletView = bullet.GetComponent<ViewDefenseBullet>();
		bulletView.Init( _modelBullet );
		bulletView.transform.position = _creatNode.position;
		bulletView.SetTarget( _closetGameObject );
		bullet.SetActive( true );
	}

	protected override bool CheckTargetAvailable()
	{
		if( _closetGameObject == null ) {
			return false;
		}
		if( !_closetGameObject.GetComponent<ViewUnit>().isAlive ) {
			return false;
		}
		if( Vector3.Distance( _alertPoint , _creatNode.position ) >= _alertRange ) {
			return false;
		}
		return true;
	}
}
