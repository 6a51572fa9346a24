/*
 * Moves a unit toward the nearest reachable Defens-layer object, falling back to forward rays when
 * none is close. SphereSearch picks the nearest unobstructed candidate and turns to face it.
 * SearchTarget tries it first, then casts forward rays on three masks and keeps the closest
 * suitable hit. Excute re-searches when it has no target or its target is inactive, attacks once
 * the target point is within the search radius, and otherwise tries SphereSearch again and walks
 * on.
 */
using UnityEngine;

public class IcePenguinMove : MoveState
{
    private Collider[] _colliders;

    private float _searchRadius;
    public IcePenguinMove()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        base.Enter(unit, param);

        _searchRadius = (unit.MyModel as ModelUnit).AttackRange;
        // Faces left before the first search; a left-facing unit accepts sphere candidates 3 units
        // further away.
        dir = UnitDirection.Left;

        SearchTarget();
    }

    private bool SphereSearch()
    {
        _goTarget = null;
        _colliders = Physics.OverlapSphere(m_tranUnit.position, _searchRadius, (int)Layers.Defens);

        if (_colliders.Length != 0)
        {
            // Candidates are measured at their parent's position: with a search radius of 4, a
            // left-facing unit accepts parents under 7 away and a right-facing one under 4.
            float range = dir == UnitDirection.Left ? _searchRadius + 3 : _searchRadius;
            float nearestDistance = range;
            for (int i = 0, max = _colliders.Length; i < max; i++)
            {
                float targetDistance = Vector3.Distance(m_tranUnit.position, _colliders[i].gameObject.transform.parent.gameObject.transform.position);
                // A hit on the Obstacle layer between the unit and the candidate rejects it, so
                // only unobstructed targets count.
                bool raycast = Physics.Raycast(m_tranUnit.position, _colliders[i].gameObject.transform.parent.gameObject.transform.position - m_tranUnit.position, out hitInfo, targetDistance, (int)Layers.Obstacle);
                if (!raycast && targetDistance < nearestDistance)
                {
                    nearestDistance = targetDistance;
                    _goTarget = _colliders[i].gameObject.transform.parent.gameObject;
                    _vecTarget = _goTarget.transform.position;
                }
            }

            if (_goTarget != null)
            {
                // Faces right when the target lies at a larger x, otherwise left.
                dir = m_tranUnit.position.x - _goTarget.transform.position.x < 0 ? UnitDirection.Right : UnitDirection.Left;
                owner.umgTomb.transform.eulerAngles = dir == UnitDirection.Left ? owner.vecLeftTombAngle : owner.vecRightTombAngle;

                return true;
            }

        }
        return false;
    }


    private bool SearchTarget()
    {
        if (SphereSearch() == true)
            return true;

        // When the sphere finds nothing, FindDirection(owner) runs first and the forward rays
        // follow the resulting dir.
        FindDirection(owner);
        float minDistance = 0;
        float distance = 0;
        float reduceDistance = 0;

        _vecTarget = Vector3.zero;
        //若射线有检测到物体
        if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, owner.attackRadius, 51200))
            distance = Vector3.Distance(hitInfo.point, m_tranUnit.position);

        // Zero doubles as "no hit" for all three distances in this method.
        if (distance != 0)
        {
            if (hitInfo.transform.gameObject.GetComponent<ViewUnit>())
            {
                _goTarget = hitInfo.transform.gameObject;
            }
            else
                _goTarget = hitInfo.transform.parent.gameObject;
            _vecTarget = hitInfo.point;
        }

        if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, owner.attackRadius, (int)Layers.RoomWall))
            minDistance = Vector3.Distance(hitInfo.point, m_tranUnit.position);

        // The wall replaces the first hit when nothing was hit, or when that hit lies beyond the
        // wall minus the unit's radius by more than the search radius. With the hit 9 away, the
        // wall 5 away, radius 0.5 and search radius 3, 9 - 4.5 = 4.5 > 3, so the wall wins.
        if (minDistance != 0)
        {
            //圆心的距离比较小
            if (distance - (minDistance - owner.radius) > _searchRadius || distance <= 0)
            {
                _goTarget = hitInfo.transform.parent.gameObject;
                _vecTarget = hitInfo.point;
            }

        }

        //射线直接检测到了物体
        if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, owner.attackRadius, (int)Layers.Obstacle))
            reduceDistance = Vector3.Distance(hitInfo.point, m_tranUnit.position);

        if (reduceDistance > 0)
        {
            // Keeps the earlier target if it is nearer than the Obstacle hit.
            if (_goTarget != null && reduceDistance > Vector3.Distance(_vecTarget, m_tranUnit.position))
                return true;
            _goTarget = hitInfo.transform.parent.gameObject;
            _vecTarget = hitInfo.point;

            // A RoomWall object in front of the Obstacle hit takes its place.
            if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, reduceDistance, (int)Layers.RoomWall))
            {
                _goTarget = hitInfo.transform.parent.gameObject;
                _vecTarget = hitInfo.point;

            }
        }
        if (distance < 0.00001f && minDistance < 0.00001f && reduceDistance < 0.00001f)
            _goTarget = null;
        return _goTarget != null;
    }

    public override void Excute(ViewUnit unit, float deltaTime)
    {
        // Nothing is searched or walked while airborne.
        if (!unit.CController.isGrounded)
            return;
        //搜索过的不再搜索
        if (_goTarget == null || (_goTarget != null && !_goTarget.activeSelf))
        {
            SearchTarget();
        }
        // The attack starts only when the target point is within _searchRadius, the unit's attack
        // range.
        if (_goTarget != null && Vector3.Distance(m_tranUnit.position, _vecTarget) <= _searchRadius)
        {
            unit.UnitFsm.SetTargets(new GameObject[] { _goTarget });
            StateParam stateParam = new StateParam();
            stateParam.targetPos = _vecTarget;
            unit.UnitFsm.ChangeState(unit.GetState(StateEnum.State_Attack), stateParam);
        }
        else if (SphereSearch())
        {
            unit.UnitFsm.SetTargets(new GameObject[] { _goTarget });
            StateParam stateParam = new StateParam();
            stateParam.targetPos = _vecTarget;
            unit.UnitFsm.ChangeState(unit.GetState(StateEnum.State_Attack), stateParam);
        }
        else
        {
            _direction = Vector3.zero;
            _direction.x = (int)dir * _speed * Time.deltaTime;
            unit.CController.Move(_direction);
        }
    }
}
