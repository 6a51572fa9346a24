/*
 * Plays the drop animation and sound unless the unit is on the DefensMilitary layer, then returns
 * to the move state on the first tick that the controller reports grounded.
 */
using UnityEngine;

public class FallState : StateBase<ViewUnit> /// 摔倒 恢复 状态
{
	public FallState() : base() {}
	
	public override void Enter (ViewUnit owner, StateParam param)
	{
		if(owner.gameObject.layer != LayerMask.NameToLayer(Layers.DefensMilitary.ToString())) {
			owner.PlayAnim(UnitAnimStates.drop, true);
			ToolSingleton<ManagerSound>.Instance.PlaySound(owner.GetSound(UnitAnimStates.drop));
		}
	}
	
	public override void Excute (ViewUnit owner, float time)
	{
		if(owner.CController.isGrounded) {
			owner.UnitFsm.ChangeState(owner.GetState(StateEnum.State_Move), null);
		}
	}
}
