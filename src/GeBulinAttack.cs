using UnityEngine;
using System.Collections;
using Core.MVC;

public class GeBulinAttack : AttackState
{
    public GeBulinAttack()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        base.Enter(unit, param);
    }

    /// <summary>
    /// Only checks that the unit target exists and is alive; distance is not checked, so the attack
    /// keeps going however far the target moves.
    /// </summary>
    protected override bool CheckTargetAvailable()
    {
        return target != null && vu.isAlive;
    }

    protected override void AttackTarget()
    {
        lastAttackTime = Time.time;
        owner.PlayAnim(UnitAnimStates.attack, false);
        // Damage lands 0.667 s after the swing starts so the hit lines up with the animation.
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.667f, new ManagerTimer.OnTimeCallBack(DelayAttack), null);
    }

    public IEnumerator DelayAttack(object obj)
    {
        // Reads vu when the timer fires, not when it was set, so the hit goes to
        // whatever target is held at that moment.
        NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked, vu.MyModel, Random.Range(_fMin, _fMax));
        yield break;
    }
}
