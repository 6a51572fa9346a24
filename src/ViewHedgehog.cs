using UnityEngine;

/// <summary>
/// Hedgehog unit: own move and attack states, with knockback and freeze shared with the others.
/// </summary>
public class ViewHedgehog : ViewUnit {

	public ViewHedgehog () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		stateMachine.Add (StateEnum.State_Move, new HedgehogMove());
		stateMachine.Add (StateEnum.State_Attack, new HedgehogAttack());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_Repel, new RepelState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/hedgehog_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/hedgehog_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/hedgehog_death");
		// Starts falling, with gravity applied as the global state.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
