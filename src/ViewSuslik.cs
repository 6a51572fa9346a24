using UnityEngine;

/// <summary>
/// Suslik unit: stays put and attacks in melee whatever is directly below it.
/// </summary>
public class ViewSuslik : ViewUnit {

	public ViewSuslik () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		stateMachine.Add (StateEnum.State_Move, new SuslikMoveState ());
		stateMachine.Add (StateEnum.State_Attack, new MeleeAttack());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_Repel, new RepelState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/suslik_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/suslik_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/suslik_death");
		// Starts falling, with gravity applied as the global state.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
