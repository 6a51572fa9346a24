/*
 * Detonates a mine. Every gathered target is turned to face this mine, pushed into its repel state
 * by maxAttackRadius and sent a UnitBeAttacked event carrying the bullet's splash damage. The
 * target list is then cleared and an explosion sound plays.
 */
using UnityEngine;

//地雷攻击
public class DefenseAIBombAttack : DefenseAITargetsAttack {

	protected override bool AimTarget()
	{
		return true;
	}

	protected override void AttackTarget()
	{
		//攻击周围的目标
		for (int i = 0; i < targets.Count; ++i) {
			ViewUnit unit = targets [i].GetComponent<ViewUnit> ();
			// Each target is pointed at the mine and pushed back by maxAttackRadius.
			unit.UnitFsm.SetTargets (new GameObject[]{ this.gameObject });
			StateParam state = new StateParam();
			state.targetObj = maxAttackRadius;
			unit.UnitFsm.ChangeState (unit.GetState (StateEnum.State_Repel) , state);
			Core.MVC.NotifyManager.RaiseEvent (EventTypes.UnitBeAttacked , new object[]{ unit.MyModel , bulletCfg.splashDamage} );
		}
		targets.Clear ();
		ToolSingleton<ManagerSound>.Instance.PlaySound ("Sound/battle/apple_bomb", null);
	}

	protected override bool CheckTargetAvailable()
	{
		return true;
	}

	protected override void JobFinished()
	{
		base.JobFinished ();
	}
}
