/*
 * Base search state for towers. Enter takes the military layer, the core's fire node as pivot, and
 * the attack range and interval as search radius and cooldown. Excute runs SearchTarget at most
 * once per cooldown. On success it hands the single found target to the state machine and switches
 * to the Attack state.
 */
using UnityEngine;

public abstract class TowerSearch : StateBase<ViewBuilding>
{
    protected GameObject attach_target;
    protected Transform attach_pivotTransform;
    protected float attach_SearchRadius;
    protected int attach_layerMask;
    float attach_LastTime;
    float attach_SearchCD;

    protected abstract bool SearchTarget();

    public override void Enter(ViewBuilding owner, StateParam param)
    {
        // Only the military layer is searched, whatever the subclass.
        attach_layerMask = (int)Layers.Military;
        attach_pivotTransform = (owner as ViewDefense).attack._creatNode;
        var cfg = (owner.MyModel as ModelBuilding).Core as ModelCoreDefense;
        attach_SearchRadius = cfg.AttackRange;
        attach_SearchCD = cfg.AttackInterval;
    }

    public override void Excute(ViewBuilding owner, float time)
    {
        // attach_LastTime persists across entries, so on re-entry a search runs at once if the
        // cooldown has already passed.
        if (Time.time - attach_LastTime > attach_SearchCD)
        {
            if (SearchTarget())
            {
                // The target is stored before the change of state, since TowerAttack.Enter reads
                // target 0 from the machine.
                owner.attach_StateMachine.SetTargets(new GameObject[] { this.attach_target });
                owner.attach_StateMachine.ChangeState(owner.GetState(StateEnum.State_Attack), null);
            }
            attach_LastTime = Time.time;
        }
    }

}
