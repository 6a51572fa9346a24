/*
 * Aims and fires a hailstone tower's shot. AimTarget turns one pivot toward the target at 180
 * degrees per second, with z forced to -1, and reports ready within 10 degrees. AttackTarget sets
 * up a hidden bullet at the fire node, aims it at the closest object and shows it.
 * CheckTargetAvailable flips a flag and returns true on every second call.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAIHailstoneAttack : DefenseAIAttack
{

    public Transform pivot_service_1;
    Vector3 dir;
    Quaternion quaternion;

    float speed = 180f;

    bool isFire;

    protected override bool AimTarget()
    {
        dir = _attackTarget.position - pivot_service_1.position;
        // Forcing z to -1 gives the pivot a fixed depth component in its look direction, whatever
        // the target's z.
        dir.z = -1;
        quaternion = Quaternion.LookRotation(dir);

        pivot_service_1.rotation = Quaternion.RotateTowards(pivot_service_1.rotation, quaternion, speed * Time.deltaTime);
        if (Quaternion.Angle(pivot_service_1.rotation, quaternion) < 10)
        {
            return true;
        }
        return false;
    }

    protected override void AttackTarget()
    {
        GameObject bullet = AssetPrefabFactory.Instance.GetInvisibleAsset(_modelBullet.BulletPath);
        ViewHailstoneBullet bulletView = bullet.GetComponent<ViewHailstoneBullet>();
        bulletView.Init(_modelBullet);
        bulletView.transform.position = _creatNode.position;
        bulletView.SetTarget(_closetGameObject);
        bullet.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        // The flag flips on each call, so calls return true, false, true and so on.
        return isFire = !isFire;
    }

}
