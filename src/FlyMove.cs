/*
 * Steers a flying unit straight at the nearest collider found around it when the state is entered,
 * aiming at a point raised above that target by the unit's attack range. Each frame it moves along
 * that fixed direction at the state's speed. Once within one unit of the aim point, it sets the
 * target on the unit's state machine and switches to the attack state.
 */
using UnityEngine;
using System.Linq;

public class FlyMove : MoveState
{
    private Collider[] _colliders;

    private float _searchRadius;

    public FlyMove()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        base.Enter(unit, param);

        _searchRadius = (unit.MyModel as ModelUnit).AttackRange;

        SearchTarget();
    }

    /// <summary>
    /// Left empty, so calling this hook does nothing here; the heading comes only from
    /// SearchTarget.
    /// </summary>
    protected override void FindDirection(ViewUnit unit)
    {

    }

    private void SearchTarget()
    {
        _colliders = Physics.OverlapSphere(m_tranUnit.position, owner.attackRadius, _maskBlock);
        if (_colliders.Length != 0)
        {
            // Folds the hits down to the one nearest the owner, measuring a collider's parent
            // unless the collider itself carries a ViewUnit; with candidates 4, 2 and 3 away it
            // keeps the 2, and on a tie it keeps the earlier one.
            Collider col = _colliders.Aggregate((a, b) =>
            {
                Vector3 targetB;
                targetB = b.transform.parent.gameObject.transform.position;
                if (b.transform.gameObject.GetComponent<ViewUnit>())
                {
                    targetB = b.transform.gameObject.transform.position;
                }

                Vector3 targetA;
                targetA = a.transform.parent.gameObject.transform.position;
                if (a.transform.gameObject.GetComponent<ViewUnit>())
                {
                    targetA = a.transform.gameObject.transform.position;
                }

                if (
                    Vector3.Distance(targetB, owner.transform.position) <
                    Vector3.Distance(targetA, owner.transform.position)
                )
                { return b; }
                else { return a; }
            });

            // As in the distance test above, a collider on a ViewUnit is the target itself.
            _goTarget = col.gameObject.GetComponent<ViewUnit>() ? col.gameObject : col.gameObject.transform.parent.gameObject;
            _vecTarget = _goTarget.transform.position;
            // With the target at y 0 and an attack range of 3, the aim point sits at y 3.
            _vecTarget.y += _searchRadius;
            _direction = _vecTarget - m_tranUnit.position;
            _direction.Normalize();
        }
    }

    public override void Excute(ViewUnit unit, float deltaTime)
    {
        unit.CController.Move(_direction * _speed * deltaTime);
        if (Vector3.Distance(m_tranUnit.position, _vecTarget) <= 1f)
        {
            unit.UnitFsm.SetTargets(new GameObject[] { _goTarget });
            StateParam stateParam = new StateParam();
            stateParam.targetPos = _vecTarget;
            unit.UnitFsm.ChangeState(unit.GetState(StateEnum.State_Attack), stateParam);
        }
    }
}
