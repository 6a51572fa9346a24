/*
 * Base attack state for towers. Enter reads the fire node, bullet, range and interval from the
 * owner's defense core, then takes target 0 from the state machine. Excute does nothing unless the
 * game is in play. When aiming succeeds and the cooldown has passed, it either fires and refreshes
 * the aim point or, if the target is no longer available, returns to the previous state. Enter
 * must run first, because Excute and the subclass hooks rely on the fields it sets.
 */
using UnityEngine;
using Core.Asset;

public abstract class TowerAttack : StateBase<ViewBuilding>
{
    protected ModelBullet attach_bulletCfg;
    protected Transform attach_firePos;
    protected GameObject attach_target;
    protected Transform attach_targetTransform;
    protected Vector3 attach_targetPos;

    protected float attach_AttackRadius;
    protected float attach_LastAttackTime;
    protected float attach_CD;

    protected abstract bool AimTarget();

    protected abstract void AttackTarget();

    protected abstract bool CheckTargetAvailable();

    public override void Enter(ViewBuilding owner, StateParam param)
    {
        // owner must be a ViewDefense; otherwise the cast gives null and this line throws.
        attach_firePos = (owner as ViewDefense).attack._creatNode;
        var cfg = (owner.MyModel as ModelBuilding).Core as ModelCoreDefense;
        attach_bulletCfg = cfg.Bullet;
        attach_AttackRadius = cfg.AttackRange;
        attach_CD = cfg.AttackInterval;

        // Target 0 must exist here, since its transform is read on the next line.
        attach_target = owner.attach_StateMachine.GetTarget(0);
        attach_targetTransform = attach_target.transform;
        // A target below the tower is aimed at 1.5 units above its origin. For example, with the
        // tower at y = 4 and the target at y = 1, the aim point's y is 2.5.
        if (attach_targetTransform.position.y < owner.transform.position.y)
        {
            attach_targetPos = attach_targetTransform.position + new Vector3(0, 1.5f, 0);
        }
        else
        {
            attach_targetPos = attach_targetTransform.position;
        }
    }

    public override void Excute(ViewBuilding owner, float time)
    {
        if(ManagerGameState.Instance.GameState != GameState.GS_Game_Play)
        {
            return;
        }
        if (AimTarget() && Time.time - attach_LastAttackTime > attach_CD)
        {
            // Availability is checked only after aiming and the cooldown both pass, so a lost
            // target is noticed at the next shot opportunity, not at once.
            if (CheckTargetAvailable())
            {
                AttackTarget();
                // The aim point is recomputed after each shot with the same 1.5 raise used in
                // Enter.
                if (attach_targetTransform.position.y < owner.transform.position.y)
                {
                    attach_targetPos = attach_targetTransform.position + new Vector3(0, 1.5f, 0);
                }
                else
                {
                    attach_targetPos = attach_targetTransform.position;
                }
                attach_LastAttackTime = Time.time;
            }
            else
            {
                owner.attach_StateMachine.ChangePreviousState();
            }
        }
    }

}
