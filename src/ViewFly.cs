using UnityEngine;

/// <summary>
/// Flying unit: has no gravity, fall or repel states, so it starts moving at once.
/// </summary>
public class ViewFly : ViewUnit {

	public ViewFly () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Move, new FlyMove());
		stateMachine.Add (StateEnum.State_Attack, new FlyAttack());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new DieState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.attack, "Sound/military/fly_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/fly_death");
		// No global state is set, so nothing pulls this unit down.
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Move));
	}
}
