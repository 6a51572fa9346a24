/*
 * Goblin view: GeBulinMoveState receives this view at construction, and attack and death use
 * GeBulin-specific states. No repel state is registered; the unit starts falling with gravity as
 * the global state, and gebulin sounds cover drop, attack and death.
 */
using UnityEngine;

public class ViewGeBulin : ViewUnit {

	public ViewGeBulin () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new GeBulinMoveState (this));
		mStateDic.Add (StateEnum.State_Attack, new GeBulinAttack());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new GeBulinDieState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/gebulin_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/gebulin_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/gebulin_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
