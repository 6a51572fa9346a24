/*
 * Bear boxer view: registers the walking MoveState, the PunchAttackState that deals damage 1.5 s
 * after each attack, repel and freeze states, and the bear sound clips for drop, attack and death.
 * The unit starts in the fall state with gravity as the global state.
 */
using UnityEngine;

public class ViewBearBoxer : ViewUnit {

	public ViewBearBoxer () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new MoveState ());
		mStateDic.Add (StateEnum.State_Attack, new PunchAttackState());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_Repel, new RepelState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/bear_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/bear_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/bear_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
