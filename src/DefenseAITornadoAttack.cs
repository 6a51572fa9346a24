/*
 * Launches a bullet from attackPivot toward a point maxAttackRadius away along x on the fire side.
 * AimTarget and CheckTargetAvailable both return true, so the base Update fires each time the
 * cooldown ends.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAITornadoAttack : DefenseAITargetsAttack
{

    protected override bool AimTarget()
    {
        return true;
    }

    protected override void AttackTarget()
    {
        GameObject bullet = AssetPrefabFactory.Instance.GetInvisibleAsset(bulletCfg.BulletPath);
        ViewTornadoBullet bulletView = bullet.GetComponent<ViewTornadoBullet>();
        bulletView.Init(bulletCfg);
        bulletView.transform.position = attackPivot.position;
        // For example, with pivot x = 0, radius 4 and fireDirection 1, endPos.x becomes 4, while y
        // and z stay at the pivot's values.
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
    /// This empty override keeps the base JobFinished from running after a shot.
    /// </summary>
    protected override void JobFinished()
    {
    }

}
