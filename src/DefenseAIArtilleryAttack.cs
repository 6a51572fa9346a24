using UnityEngine;
using Core.Asset;

//炮塔攻击
public class DefenseAIArtilleryAttack : DefenseAITargetsAttack  {

	protected override bool AimTarget()
	{
		return true;
	}

	protected override void AttackTarget()
	{
		//发射炮弹，创建之
		GameObject bullet = ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(_modelBullet.BulletPath);
		ViewFireBullet temp = bullet.GetComponent<ViewFireBullet>();
		temp.Init( _modelBullet );
		temp.transform.position = _creatNode.position;
		Vector3 tempVector3 = _creatNode.position;
		// The shell lands _offsetx to the left or right, depending on the sign of _dirction.
		if( _dirction > 0 ) {
			tempVector3.x += _offsetx;
		} else {
			tempVector3.x -= _offsetx;
		}
		temp.SetTarget( _dirction , tempVector3 , _offsetx , _range);
		bullet.SetActive( true );
	}

	protected override bool CheckTargetAvailable()
	{
		return true;
	}

	/// <summary>
	/// Empty, so this tower never disables itself or raises the finish callback.
	/// </summary>
	protected override void JobFinished()
	{
	}
}
