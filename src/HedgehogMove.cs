/*
 * Walks a unit along its facing until a forward ray finds a target. Once within attack range of
 * the hit point, it looks for a second target above and enters the attack state with both. Targets
 * live in a two-slot array that Enter clears and that is handed to the state machine.
 */
using UnityEngine;

public class HedgehogMove : MoveState
{
    private GameObject[] _gos = new GameObject[2];

    public HedgehogMove()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        base.Enter(unit, param);

        _gos[0] = null;
        _gos[1] = null;

        // Searches on entering; Excute searches again while nothing has been found.
        SearchTarget();
    }

    private void SearchTarget()
    {
        if (Physics.Raycast(m_tranUnit.position, Vector3.right * (int)dir, out hitInfo, owner.attackRadius, _maskBlock))
        {
            // A hit on a ViewUnit is the target itself; any other collider stands for its parent
            // object.
            if (hitInfo.transform.gameObject.GetComponent<ViewUnit>())
            {
                _gos[0] = hitInfo.transform.gameObject;
            }
            else
                _gos[0] = hitInfo.transform.parent.gameObject;
            _vecTarget = hitInfo.point;
        }
    }

    public override void Excute(ViewUnit unit, float deltaTime)
    {
        if (!unit.CController.isGrounded)
            return;

        if (_gos[0] == null)
            SearchTarget();

        if (_gos[0] != null && Vector3.Distance(m_tranUnit.position, _vecTarget) <= attackRange)
        {
            _gos[1] = null;
            // First tries straight up 5 units; only when that misses does it try a longer 8-unit
            // ray tilted forward.
            if (Physics.Raycast(m_tranUnit.position, Vector3.up, out hitInfo, 5f, _maskBlock))
            {
                if (hitInfo.transform.gameObject.GetComponent<ViewUnit>())
                {
                    _gos[1] = hitInfo.transform.gameObject;
                }
                else
                    _gos[1] = hitInfo.transform.parent.gameObject;
            }
            else
            {
                // Turns up by 30 degrees about the back axis scaled by the direction value; for a
                // value of 1 the ray points along (0.5, 0.87, 0).
                Quaternion seconRay = Quaternion.AngleAxis(30, Vector3.back * (int)dir);
                var dirSecond = seconRay * Vector3.up;

                if (Physics.Raycast(m_tranUnit.position, dirSecond, out hitInfo, 8, _maskBlock))
                {
                    if (hitInfo.transform.gameObject.GetComponent<ViewUnit>())
                    {
                        _gos[1] = hitInfo.transform.gameObject;
                    }
                    else
                        _gos[1] = hitInfo.transform.parent.gameObject;
                }
            }

            unit.UnitFsm.SetTargets(_gos);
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
