/*
 * Runs a unit's death: it clears the global state, plays the die sound, raises a CoreDestory
 * event, and has the timer reclaim the owner 2.5 seconds later. A permanent unit loops idle, spins
 * through a tween and is pushed along a fixed diagonal each frame; any other unit plays the die
 * animation once.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;

public class GeBulinDieState : StateBase<ViewUnit>
{
    private TweenRotation _tweenRotation;
    public GeBulinDieState()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        unit.UnitFsm.SetGlobalState(null);
        _tweenRotation = unit.gameObject.Get<TweenRotation>(false);
        _tweenRotation.from.Set(0, 0, 0);
        _tweenRotation.to.Set(0, 0, 360);
        // One full turn on z every 0.2 seconds, repeated in a loop.
        _tweenRotation.duration = 0.2f;
        _tweenRotation.style = UITweener.Style.Loop;
        ToolSingleton<ManagerSound>.Instance.PlaySound(unit.GetSound(UnitAnimStates.die), null);
        NotifyManager.RaiseEvent(EventTypes.CoreDestory, "10000", BuildingTypes.RoomCore);
        if (unit.m_isPermanent == true)
        {
            unit.PlayAnim(UnitAnimStates.idle, false);
            _tweenRotation.PlayForward();
        }
        else 
            unit.PlayAnim(UnitAnimStates.die, false);
        ToolSingleton<ManagerTimer>.Instance.addTimeCallBack(2.5f, new ManagerTimer.OnTimeCallBack(this.ReclaimedObject), null);
    }

    public IEnumerator ReclaimedObject(object a)
    {
        owner.Reclaimed();
        yield break;
    }
    public override void Excute(ViewUnit unit, float deltaTime)
    {
        if(unit.m_isPermanent == true)
        {
            var moveDir = Vector3.zero;
            // Per second this is (7, 31, 17) units, scaled by the frame time.
            moveDir.z = 8.5f * deltaTime * 2;
            moveDir.x = 3.5f * deltaTime * 2;
            moveDir.y = 15.5f * deltaTime * 2;
            unit.CController.Move(moveDir);
        }
    }
}
