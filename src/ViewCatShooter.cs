using UnityEngine;

/// <summary>
/// Cat unit: walks with its own move state and attacks by shooting bullets.
/// </summary>
public class ViewCatShooter : ViewUnit {

	public ViewCatShooter () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		stateMachine.Add (StateEnum.State_Move, new CatMoveState ());
		stateMachine.Add (StateEnum.State_Attack, new RangeAttackState());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_Repel, new RepelState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/cat_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/cat_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/cat_death");
		// Starts falling, with gravity applied as the global state.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
