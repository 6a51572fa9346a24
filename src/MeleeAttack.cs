using UnityEngine;
using System.Collections;
using Core.MVC;

public class MeleeAttack : AttackState
{
    public MeleeAttack()
    {
    }

    protected override void AttackTarget()
    {
        base.AttackTarget();
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.5f, new ManagerTimer.OnTimeCallBack(DelayAttack), null);        //伤害
    }

    protected override bool CheckTargetAvailable()
    {
        // Needs a living block or unit, and the stored target point within distanceRange + 0.5 of
        // the owner, so a target that moves off stops the attack.
        return target != null 
            && ((vb != null && vb._isLive) || (vu != null && vu.isAlive))
            && Vector3.Distance(lastTargetPos, owner.transform.position) <= distanceRange + 0.5f;
	}

    public IEnumerator DelayAttack(object a)
    {
        // Checks the block first, so a target holding both components is treated as a block.
        if(vb)
            NotifyManager.RaiseEvent(EventTypes.UnitAttack, vb.MyModel, Random.Range(_fMin, _fMax));
        else if(vu)
            NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, vu.MyModel, Random.Range(_fMin, _fMax));
        yield break;
    }
}
