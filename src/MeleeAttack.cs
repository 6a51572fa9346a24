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
        // Needs a living block or unit, and the stored target point within attackAdius + 0.5 of
        // the owner, so a target that moves off stops the attack.
        return m_csUnit != null 
            && ((m_csUnit_Block != null && m_csUnit_Block.m_isAlive) || (m_csUnit_Unit != null && m_csUnit_Unit.m_isAlive))
            && Vector3.Distance(m_vecTarget, owner.transform.position) <= attackAdius + 0.5f;
	}

    public IEnumerator DelayAttack(object a)
    {
        // Checks the block first, so a target holding both components is treated as a block.
        if(m_csUnit_Block)
            NotifyManager.RaiseEvent(EventTypes.UnitAttack, m_csUnit_Block.MyModel, Random.Range(_fMin, _fMax));
        else if(m_csUnit_Unit)
            NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, m_csUnit_Unit.MyModel, Random.Range(_fMin, _fMax));
        yield break;
    }
}
