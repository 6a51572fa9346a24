/*
 * Hedgehog view: registers HedgehogMove and HedgehogAttack with the shared gravity, fall, repel,
 * freeze, game-over and death states, plus hedgehog sounds for drop, attack and death. The unit
 * starts in the fall state with gravity running as the global state.
 */
using UnityEngine;

public class ViewHedgehog : ViewUnit {

	public ViewHedgehog () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new HedgehogMove());
		mStateDic.Add (StateEnum.State_Attack, new HedgehogAttack());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_Repel, new RepelState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/hedgehog_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/hedgehog_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/hedgehog_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
