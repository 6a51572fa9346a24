/*
 * Fires area shells sideways with no aiming and no target check. Each shot spawns a ViewFireBullet
 * at attackPivot whose end point lies maxAttackRadius along x. JobFinished is empty, so this
 * component neither disables itself nor calls its finish callback.
 */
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
		ViewFireBullet bulletView = bullet.GetComponent<ViewFireBullet>();
		bulletView.Init( bulletCfg );
		bulletView.transform.position = attackPivot.position;
		Vector3 endPos = attackPivot.position;
		// The shell lands maxAttackRadius to the left or right, depending on the sign of fireDirection.
		if( fireDirection > 0 ) {
			endPos.x += maxAttackRadius;
		} else {
			endPos.x -= maxAttackRadius;
		}
		bulletView.SetTarget( fireDirection , endPos , maxAttackRadius , attackStartRadius);
		bullet.SetActive( true );
	}

	protected override bool CheckTargetAvailable()
	{
		return true;
	}

	protected override void JobFinished()
	{
	}
}
