/*
 * Suslik view: registers SuslikMoveState, which stays put and probes downward for a target, with
 * MeleeAttack, repel and freeze states, and suslik sounds for drop, attack and death. The unit
 * starts in the fall state with gravity as the global state.
 */
using UnityEngine;

public class ViewSuslik : ViewUnit {

	public ViewSuslik () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new SuslikMoveState ());
		mStateDic.Add (StateEnum.State_Attack, new MeleeAttack());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_Repel, new RepelState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/suslik_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/suslik_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/suslik_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
