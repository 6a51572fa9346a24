/*
 * Cat shooter view: registers CatMoveState, the ranged RangeAttackState that fires after a 0.4 s
 * delay for untagged units, repel and freeze states, and the cat sound clips for drop, attack and
 * death. The unit starts falling with gravity as the global state.
 */
using UnityEngine;

public class ViewCatShooter : ViewUnit {

	public ViewCatShooter () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new CatMoveState ());
		mStateDic.Add (StateEnum.State_Attack, new RangeAttackState());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_Repel, new RepelState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/cat_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/cat_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/cat_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
