/*
 * Patrols a unit left and right between walls measured once at construction, turns to chase
 * anything in range on either side, and switches to attack when something lies ahead within attack
 * range. The constructor records the spawn point and the distance to the nearest wall on each
 * side, and Excute, which moves only while grounded, uses them to turn around. SearchTarget can
 * lock the heading onto a sighted target through _isForwardBlock. That lock suspends the patrol
 * bounds until an attack starts or the state is re-entered.
 */
using UnityEngine;

public class GeBulinMoveState : MoveState
{
    Vector3 _vecUnitPos;
    bool _isForwardBlock = false;

    /// <summary>
    /// Patrol half-widths; each stays 5 unless a wall is found within 10 units on that side.
    /// </summary>
    float _LeftDistance = 5, _RightDistance = 5;

    public GeBulinMoveState(ViewUnit viewUnit)
    {
        RaycastHit hit;

        if(Physics.Raycast(viewUnit.m_tranHeadRay.position,Vector3.right, out hit, 10, (int)Layers.RoomWall))
        {
            _RightDistance = Vector3.Distance(viewUnit.m_tranHeadRay.position, hit.point);
        }

        if(Physics.Raycast(viewUnit.m_tranHeadRay.position, Vector3.left, out hit, 10, (int)Layers.RoomWall))
        {
            _LeftDistance = Vector3.Distance(viewUnit.m_tranHeadRay.position, hit.point);
        }

        _vecUnitPos = viewUnit.m_tranHeadRay.position;
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        // Rays in this state start from the head-ray transform, not the unit's root.
        m_tranUnit = unit.m_tranHeadRay;
        _maskBlock = (int)Layers.Military;
        _speed = (unit.MyModel as ModelUnit).Speed;
        attackRange = (unit.MyModel as ModelUnit).AttackRange;
        _isForwardBlock = false;

        dir = UnitDirection.Right;
        unit.umgTomb.transform.eulerAngles = dir == UnitDirection.Left ? unit.vecLeftTombAngle : unit.vecRightTombAngle;
        unit.PlayAnim(UnitAnimStates.move, true);
    }
    private void SearchTarget()
    {
        if (!_isForwardBlock && dir != UnitDirection.Right && Physics.Raycast(m_tranUnit.position, Vector3.right, out hitInfo, owner.attackRadius, _maskBlock))
        {
            // The second ray, limited to the distance of the first hit, must find nothing on its
            // mask, so the target only counts when nothing of that kind stands in between.
            if (!Physics.Raycast(m_tranUnit.position, Vector3.right, out hitInfo, Vector3.Distance(hitInfo.point, m_tranUnit.position), 212992))
            {
                _isForwardBlock = true;
                dir = UnitDirection.Right;
                owner.umgTomb.transform.eulerAngles = dir == UnitDirection.Left ? owner.vecLeftTombAngle : owner.vecRightTombAngle;
            }
        }
        else if (!_isForwardBlock && dir != UnitDirection.Left && Physics.Raycast(m_tranUnit.position, Vector3.left, out hitInfo, owner.attackRadius, _maskBlock))
        {
            if (!Physics.Raycast(m_tranUnit.position, Vector3.left, out hitInfo, Vector3.Distance(hitInfo.point, m_tranUnit.position), 212992))
            {
                _isForwardBlock = true;
                dir = UnitDirection.Left;
                owner.umgTomb.transform.eulerAngles = dir == UnitDirection.Left ? owner.vecLeftTombAngle : owner.vecRightTombAngle;
            }
        }
    }

    public override void Excute(ViewUnit unit, float deltaTime)
    {
        if (!unit.CController.isGrounded)
            return;
        if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, attackRange, _maskBlock))
        {
            _goTarget = hitInfo.transform.gameObject;
            _vecTarget = hitInfo.point;
            _isForwardBlock = false;

            unit.UnitFsm.SetTargets(new GameObject[] { _goTarget });
            StateParam stateParam = new StateParam();
            stateParam.targetPos = _vecTarget;
            unit.UnitFsm.ChangeState(unit.GetState(StateEnum.State_Attack), stateParam);
        }
        else
        {
            SearchTarget();
            if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, 2f, 212992))
            {
                // Multiplying by -1 flips the sign of the direction value used both for the rays
                // and for movement, so the unit reverses.
                dir = (UnitDirection)((int)dir * -1);
                unit.umgTomb.transform.eulerAngles = dir == UnitDirection.Left ? owner.vecLeftTombAngle : owner.vecRightTombAngle;
            }
            else if (!_isForwardBlock)
            {
                if (dir == UnitDirection.Left)
                {
                    // Spawned at x 0 with a left wall 3.2 away, a left-moving unit turns right
                    // once its head passes x -3.2.
                    if (_vecUnitPos.x - m_tranUnit.position.x > _LeftDistance)
                    {
                        dir = UnitDirection.Right;
                    }
                }
                else if (dir == UnitDirection.Right)
                {
                    if (m_tranUnit.position.x - _vecUnitPos.x > _RightDistance)
                    {
                        dir = UnitDirection.Left;
                    }
                }
                unit.umgTomb.transform.eulerAngles = dir == UnitDirection.Left ? owner.vecLeftTombAngle : owner.vecRightTombAngle;
            }
            _direction = Vector3.zero;
            // Moves along x only; the step is the direction value times speed times frame time.
            _direction.x = (int)dir * _speed * Time.deltaTime;
            unit.CController.Move(_direction);
        }
    }
}
