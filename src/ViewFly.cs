/*
 * Flying unit view: it registers no gravity, fall or repel state and no drop sound, and starts
 * directly in FlyMove with no global state set.
 */
using UnityEngine;

public class ViewFly : ViewUnit {

	public ViewFly () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Move, new FlyMove());
		mStateDic.Add (StateEnum.State_Attack, new FlyAttack());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.attack, "Sound/military/fly_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/fly_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Move));
	}
}
