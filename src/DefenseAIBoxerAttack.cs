/*
 * Aims and fires a tower's shot at one target. AimTarget turns three pivots a little toward the
 * target each frame, at 180 degrees per second, or 360 for pivot_service_1, and reports ready once
 * pivot_service_3 is within 10 degrees of its goal. AttackTarget casts a ray along x toward the
 * closest object and fires nothing if the ray hits the mask. Otherwise it takes a hidden bullet
 * from the asset factory, sets it up at the fire node and shows it. CheckTargetAvailable flips a
 * flag, so it returns true on every second call.
 */
using System;
using UnityEngine;
using Core.Asset;

public class DefenseAIBoxerAttack : DefenseAIAttack
{

    public Transform pivot_service_1;
    public Transform pivot_service_2;
    public Transform pivot_service_3;
    public Transform fire_pos;

    Vector3 dir;
    Vector3 dir_service_1;
    Vector3 dir_service_2;

    Quaternion quaternion;
    Quaternion quaternion_service_1;
    Quaternion quaternion_service_2;

    bool isFire;

    float speed = 180f;

    protected override bool AimTarget()
    {
        dir = _attackTarget.position - pivot_service_3.position;
        // The z component is forced to -1 rather than taken from the offset, so the pivot always
        // looks partly along negative z whatever the target's depth.
        dir.z = -1;
        quaternion = Quaternion.LookRotation(dir);

        dir_service_1 = _attackTarget.position - pivot_service_2.position;
        dir_service_1.z = -1;
        quaternion_service_1 = Quaternion.LookRotation(dir_service_1);

        dir_service_2 = _attackTarget.position - pivot_service_1.position;
        // Zeroing y leaves a flat heading, so this pivot turns only about the vertical axis.
        dir_service_2.y = 0;
        quaternion_service_2 = Quaternion.LookRotation(dir_service_2);

        pivot_service_3.rotation = Quaternion.RotateTowards(pivot_service_3.rotation, quaternion, speed * Time.deltaTime);
        pivot_service_2.rotation = Quaternion.RotateTowards(pivot_service_2.rotation, quaternion_service_1, speed * Time.deltaTime);
        pivot_service_1.rotation = Quaternion.RotateTowards(pivot_service_1.rotation, quaternion_service_2, speed * 2 * Time.deltaTime);
        // Only pivot_service_3 is checked, so the other two pivots may still be turning when this
        // returns true.
        if (Quaternion.Angle(pivot_service_3.rotation, quaternion) < 10)
        {
            return true;
        }
        return false;
    }

    protected override void AttackTarget()
    {
        Vector3 dir = _closetGameObject.transform.position - _creatNode.position;
        // Only x is kept, so after normalizing the ray points straight left or right, for example
        // (-1, 0, 0) for a target to the left.
        dir.y = dir.z = 0;
        dir.Normalize();
        RaycastHit hit;
        // The ray's length is the full 3D distance to the object, not just the x gap.
        if (Physics.Raycast(_creatNode.position, dir, out hit, Vector3.Distance(_closetGameObject.transform.position, _creatNode.position), 196608))
        {
            return;
        }
        GameObject bullet = AssetPrefabFactory.Instance.GetInvisibleAsset(_modelBullet.BulletPath);
        ViewBoxerBullet bulletView = bullet.GetComponent<ViewBoxerBullet>();
        bulletView.Init(_modelBullet);
        bulletView.transform.position = _creatNode.position;
        bulletView.SetTarget(_closetGameObject, _alertRange);
        // The bullet is set up while hidden and shown only once its position and target are set.
        bullet.SetActive(true);
    }

    protected override bool CheckTargetAvailable()
    {
        // The flag flips on each call, so calls return true, false, true and so on.
        return isFire = !isFire;
    }

}
