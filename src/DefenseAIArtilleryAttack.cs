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
		GameObject bullet = ToolSingleton<AssetPrefabFactory>.Instance.GetInvisibleAsset(bulletCfg.BulletPath);
		ViewFireBullet temp = bullet.GetComponent<ViewFireBullet>();
		temp.Init( bulletCfg );
		temp.transform.position = attackPivot.position;
		Vector3 tempVector3 = attackPivot.position;
		// The shell lands maxAttackRadius to the left or right, depending on the sign of fireDirection.
		if( fireDirection > 0 ) {
			tempVector3.x += maxAttackRadius;
		} else {
			tempVector3.x -= maxAttackRadius;
		}
		temp.SetTarget( fireDirection , tempVector3 , maxAttackRadius , attackStartRadius);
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
