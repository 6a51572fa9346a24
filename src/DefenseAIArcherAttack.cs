/*
 * Drives a two-part archer turret. Each frame AimTarget turns the gun and the top toward the
 * target. Once the gun is within 10 degrees, AttackTarget spawns a pooled bullet at the fire node
 * and aims it at the tracked object. CheckTargetAvailable lets a shot go only while the target
 * exists and is alive and the fire node is still inside the alert range of the alert point.
 */
using UnityEngine;
using Core.Asset;

//弓箭攻击
public class DefenseAIArcherAttack : DefenseAIAttack  {

	public Transform tankTop;
	public Transform tankGun;
	private Vector3 _direction;
	private Vector3 _directionXZ;
	private Quaternion _toRotation;
	private Quaternion _updateRotation;
	private float _speed = 180f;

	protected override bool AimTarget()
	{
		//计算x
		//计算y
		_direction = _attackTarget.position - tankGun.position;
		// z is replaced by a fixed offset of one unit, whatever the gun's depth.
		_direction.z = -1.0f;
		_toRotation = Quaternion.LookRotation( _direction );

		// The height difference is zeroed, so the top turns only about the vertical axis; it turns
		// twice as fast as the gun, at 360 degrees per second against 180.
		_directionXZ = _attackTarget.position - tankTop.position;
		_directionXZ.y = 0f;
		_updateRotation = Quaternion.LookRotation( _directionXZ );

		//Y轴
		tankGun.rotation = Quaternion.RotateTowards( tankGun.rotation , _toRotation , _speed * Time.deltaTime ); 
		//X轴
		tankTop.rotation = Quaternion.RotateTowards( tankTop.rotation , _updateRotation, _speed * 2.0f * Time.deltaTime ); 

		if( Quaternion.Angle( tankGun.rotation , _toRotation) < 10.0f ){
			return true;
		}
		return false;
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
