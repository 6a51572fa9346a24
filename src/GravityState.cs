/*
 * Pulls a unit down: velocity starts at Physics.gravity on entry, grows by gravity times the frame
 * time each frame and resets when grounded. While airborne it switches the state machine to the
 * fall state unless that is already current.
 */
using UnityEngine;

public class GravityState : StateBase<ViewUnit>
{
    private Vector3 _gravity;
    private Vector3 _dirGravity;
    public GravityState()
    {
    }

    public override void Enter(ViewUnit unit, StateParam param)
    {
        _gravity = Physics.gravity;
        _dirGravity = Physics.gravity;
    }

    public override void Excute(ViewUnit unit, float deltaTime)
    {
        _dirGravity += _gravity * deltaTime;

        unit.CController.Move(_dirGravity * deltaTime);
        if (unit.CController.isGrounded)
        {
            _dirGravity = _gravity;
        }
        else
		{
            StateBase<ViewUnit> fallState = unit.GetState(StateEnum.State_Fall);
            if (unit.UnitFsm.GetCurState() != fallState)
                unit.UnitFsm.ChangeState(unit.GetState(StateEnum.State_Fall), null);   
            
		}
    }
}
