using UnityEngine;

/// <summary>
/// Ice penguin unit: shoots with RangeAttackState, which waits 0.8 seconds for units tagged
/// "IcePenguin".
/// </summary>
public class ViewIcePenguin : ViewUnit {

	public ViewIcePenguin () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		stateMachine.Add (StateEnum.State_Move, new IcePenguinMove ());
		stateMachine.Add (StateEnum.State_Attack, new RangeAttackState());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_Repel, new RepelState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/icePenguin_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/icePenguin_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/icePenguin_death");
		// Starts falling, with gravity applied as the global state.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
