/*
 * Aims and fires a cannon tower's shot. AimTarget turns m_Pivot_0 straight at the target and
 * m_Pivot_1 to a flattened heading at twice the speed. It reports ready once m_Pivot_0 is within 5
 * degrees. AttackTarget places a bullet at the fire node, gives it the closest object and plays a
 * shooting sound. CheckTargetAvailable requires a live closest unit within range and within a
 * shallow cone.
 */
using UnityEngine;
using Core.Asset;

public class DefenseAICannonAttack : DefenseAIAttack
{
    public Transform m_Pivot_0;
    public Transform m_Pivot_1;

    Vector3 dir;
    Vector3 dir_1;

    Quaternion quaternion;
    Quaternion quaternion_1;

    float speed = 180f;

    protected override bool AimTarget()
    {
        dir = _attackTarget.position - m_Pivot_0.position;
        quaternion = Quaternion.LookRotation(dir);
        // This heading is also measured from m_Pivot_0, not from m_Pivot_1, and then flattened by
        // zeroing y.
        dir_1 = _attackTarget.position - m_Pivot_0.position;
        dir_1.y = 0;
        quaternion_1 = Quaternion.LookRotation(dir_1);

        m_Pivot_0.rotation = Quaternion.RotateTowards(m_Pivot_0.rotation, quaternion, speed * Time.deltaTime);
        m_Pivot_1.rotation = Quaternion.RotateTowards(m_Pivot_1.rotation, quaternion_1, speed * 2 * Time.deltaTime);
        if (Quaternion.Angle(m_Pivot_0.rotation, quaternion) < 5)
        {
            return true;
        }
        return false;
    }

    protected override void AttackTarget()
    {
        // This uses GetAsset rather than GetInvisibleAsset, and the bullet is never SetActive
        // here.
        GameObject bullet = AssetPrefabFactory.Instance.GetAsset(_modelBullet.BulletPath);
        ViewDefenseBullet view_bullet = bullet.GetComponent<ViewDefenseBullet>();
        view_bullet.Init(_modelBullet);
        view_bullet.transform.position = _creatNode.position;
        view_bullet.SetTarget(_closetGameObject);
        ManagerSound.Instance.PlaySound("Sound/military/cat_shooting_01", null);
    }

    protected override bool CheckTargetAvailable()
    {
        // A ratio of 0.47 or less allows about 25 degrees above or below horizontal. For example,
        // dx = 10 and dy = 4 gives 0.4 and passes, while dy = 5 gives 0.5 and fails.
        bool inAngleRange = Mathf.Abs(_alertPoint.y - _creatNode.position.y) / Mathf.Abs(_alertPoint.x - _creatNode.position.x) <= 0.47f;
        // The null check must come first; the cone and range tests use _alertPoint, not the target
        // transform.
        return _closetGameObject != null && _closetGameObject.GetComponent<ViewUnit>().isAlive && Vector3.Distance(_alertPoint, _creatNode.position) < _alertRange
                    && inAngleRange;
    }

}
