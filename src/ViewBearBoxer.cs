using UnityEngine;

/// <summary>
/// Bear unit: walks with MoveState, attacks with a delayed punch and can be pushed back and frozen.
/// </summary>
public class ViewBearBoxer : ViewUnit {

	public ViewBearBoxer () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		stateMachine.Add (StateEnum.State_Move, new MoveState ());
		stateMachine.Add (StateEnum.State_Attack, new PunchAttackState());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_Repel, new RepelState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/bear_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/bear_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/bear_death");
		// Starts falling, with gravity as the global state applied beside every current state.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
