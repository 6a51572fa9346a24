using UnityEngine;
using Core.MVC;

/// <summary>
/// Penguin warrior view: walks with the shared MoveState and fights with MeleeAttack, alongside
/// repel, freeze, game-over and death states and penguin sounds. The unit starts falling with
/// gravity as the global state.
/// </summary>
public class ViewPenguinWarrior : ViewUnit {

	public ViewPenguinWarrior () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		mStateDic.Add (StateEnum.State_Gravity, new GravityState());
		mStateDic.Add (StateEnum.State_Fall, new FallState());
		mStateDic.Add (StateEnum.State_Move, new MoveState ());
		mStateDic.Add (StateEnum.State_Attack, new MeleeAttack());
		mStateDic.Add (StateEnum.State_GameOver, new GameOverState());
		mStateDic.Add (StateEnum.State_Die, new DieState());
		mStateDic.Add (StateEnum.State_Repel, new RepelState());
		mStateDic.Add (StateEnum.State_StopMove, new StopMoveState());
		mSound.Add (UnitAnimStates.drop, "Sound/military/penguin_drop");
		mSound.Add (UnitAnimStates.attack, "Sound/military/penguin_attack_01");
		mSound.Add (UnitAnimStates.die, "Sound/military/penguin_death");
		mStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		mStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
	/// <summary>
	/// The area id is ignored; the event carries no data.
	/// </summary>
	private void FleeFinish (int targetAreaId) {
		NotifyManager.RaiseEvent (EventTypes.UnitFleeFinish);
	}
}
