/*
 * Attacks up to two targets at once. Enter copies targets 0 and 1 from the unit's state machine.
 * The availability check keeps the attack going while a target is valid. Each attack schedules a
 * hit 0.8 seconds later that damages every non-null target.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;
public class HedgehogAttack : AttackState
{
    private bool _isSecondTarget;

    /// <summary>
    /// Slot 0 holds the primary target and slot 1 an optional second one; either may be null.
    /// </summary>
    private GameObject[] _gos = new GameObject[2];

    public HedgehogAttack()
    {

    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        base.Enter(unit, param);
        _gos[0] = unit.UnitFsm.GetTarget(0);
        _gos[1] = unit.UnitFsm.GetTarget(1);
        _isSecondTarget = _gos[1] != null;
    }

    protected override bool CheckTargetAvailable()
    {
        // A dead block as second target ends the attack even while the first target lives.
        if(_isSecondTarget && _gos[1].GetComponent<ViewBlock>())
        {
            if(!_gos[1].GetComponent<ViewBlock>()._isLive)
            {
                return false;
            }
        }

        bool isAvailable = false;
        // Available as soon as one target is alive. A live unit target further than distanceRange +
        // 1 away makes the whole check fail at once.
        for (int i = 0; i < _gos.Length; i++)
        {
            if (_gos[i] == null || isAvailable)
                continue;
            if (_gos[i].GetComponent<ViewBlock>())
                isAvailable = _gos[i].GetComponent<ViewBlock>()._isLive;
            else if (_gos[i].GetComponent<ViewUnit>())
            {
                isAvailable = _gos[i].GetComponent<ViewUnit>().isAlive;
                if (isAvailable && Vector3.Distance(_gos[i].transform.position, owner.transform.position) > distanceRange + 1)
                {
                    isAvailable = false;
                    break;
                }
            }
        }
        return isAvailable;
    }

    protected override void AttackTarget()
    {
        base.AttackTarget();
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(0.8f, new ManagerTimer.OnTimeCallBack(DelayAttack), null);  
    }

    public IEnumerator DelayAttack(object a)
    {
        // Each target gets its own random roll between _fMin and _fMax; blocks get a UnitAttack
        // event and units a UnitAttackUnit event.
        for (int i = 0; i < _gos.Length; i++)
        {
            if (_gos[i] == null)
                continue;
            if (_gos[i].GetComponent<ViewBlock>())
                NotifyManager.RaiseEvent(EventTypes.UnitAttack, _gos[i].GetComponent<ViewBlock>().MyModel, Random.Range(_fMin, _fMax));
            else if (_gos[i].GetComponent<ViewUnit>())
                NotifyManager.RaiseEvent(EventTypes.UnitAttackUnit, _gos[i].GetComponent<ViewUnit>().MyModel, Random.Range(_fMin, _fMax));
        }
        yield break;
    }
}
