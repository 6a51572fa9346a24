/*
 * Fires a bullet toward a point maxAttackRadius away along x on the fire side. Aiming and
 * availability always pass, so the cooldown alone controls the rate of fire.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAITimboAttack : DefenseAITargetsAttack
{

    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    {
        GameObject bullet = AssetPrefabFactory.Instance.GetInvisibleAsset(bulletCfg.BulletPath);
        ViewTimboBullet bulletView = bullet.GetComponent<ViewTimboBullet>();
        bulletView.Init(bulletCfg);
        bulletView.transform.position = attackPivot.position;
        // The end point is the pivot moved along x only. For example, with pivot x = 3, radius 5
        // and direction -1, endPos.x is -2.
        Vector3 endPos = attackPivot.position;
        if (fireDirection > 0)
        {
            endPos.x += maxAttackRadius;
        }
        else
        {
            endPos.x -= maxAttackRadius;
        }
        bulletView.SetTarget(fireDirection, endPos, maxAttackRadius, attackStartRadius);
        bullet.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        return true;
    }

    /// <summary>
    /// This empty override keeps the base JobFinished from running after each shot.
    /// </summary>
    protected override void JobFinished()
    {
    }

}
