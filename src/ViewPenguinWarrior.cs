using UnityEngine;
using Core.MVC;

/// <summary>
/// Penguin warrior unit: walks with MoveState and fights in melee.
/// </summary>
public class ViewPenguinWarrior : ViewUnit {

	public ViewPenguinWarrior () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		stateMachine.Add (StateEnum.State_Move, new MoveState ());
		stateMachine.Add (StateEnum.State_Attack, new MeleeAttack());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_Repel, new RepelState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/penguin_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/penguin_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/penguin_death");
		// Starts falling, with gravity applied as the global state.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
	/// <summary>
	/// Reports a finished flee; targetAreaId is not read.
	/// </summary>
	private void FleeFinish (int targetAreaId) {
		NotifyManager.RaiseEvent (EventTypes.UnitFleeFinish);
	}
}
