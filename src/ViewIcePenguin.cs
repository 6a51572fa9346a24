/*
 * Ice penguin view: walks with IcePenguinMove and attacks with RangeAttackState, whose fire delay
 * is 0.8 s when the GameObject is tagged IcePenguin. Repel and freeze states are included; the
 * unit starts falling with gravity as the global state, and icePenguin sounds cover drop, attack
 * and death.
 */
using UnityEngine;

public class ViewIcePenguin : ViewUnit {

	public ViewIcePenguin () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new IcePenguinMove ());
		mStateDic.Add (StateEnum.State_Attack, new RangeAttackState());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_Repel, new RepelState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/icePenguin_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/icePenguin_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/icePenguin_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
