using UnityEngine;

/// <summary>
/// GeBulin unit: own move, attack and die states and no repel state, so it cannot be knocked back.
/// </summary>
public class ViewGeBulin : ViewUnit {

	public ViewGeBulin () {
	
	}

	public override void Init (Core.MVC.Model model) {
		base.Init (model);
		stateMachine.Add (StateEnum.State_Gravity, new GravityState());
		stateMachine.Add (StateEnum.State_Fall, new FallState());
		// The move state gets this view in its constructor.
		stateMachine.Add (StateEnum.State_Move, new GeBulinMoveState (this));
		stateMachine.Add (StateEnum.State_Attack, new GeBulinAttack());
		stateMachine.Add (StateEnum.State_GameOver, new GameOverState());
		stateMachine.Add (StateEnum.State_Die, new GeBulinDieState());
		stateMachine.Add (StateEnum.State_StopMove, new StopMoveState());
		hashSound.Add (UnitAnimStates.drop, "Sound/military/gebulin_drop");
		hashSound.Add (UnitAnimStates.attack, "Sound/military/gebulin_attack_01");
		hashSound.Add (UnitAnimStates.die, "Sound/military/gebulin_death");
		unitStateMachine.SetCurrentState (GetState (StateEnum.State_Fall));
		unitStateMachine.SetGlobalState (GetState (StateEnum.State_Gravity));
	}
}
