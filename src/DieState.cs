/*
 * On entry the unit is reclaimed and its death sound plays, and a pooled death effect is placed at
 * its position and handed back to the pool with a delay of 5.
 */
using UnityEngine;
using Core.Asset;

public class DieState : StateBase<ViewUnit> /// 死亡状态
{
	public DieState() : base() {}
	public override void Enter (ViewUnit owner, StateParam param)
	{
		owner.Reclaimed();
		ToolSingleton<ManagerSound>.Instance.PlaySound(owner.GetSound(UnitAnimStates.die));
		
		string effId = "Military/Prefab/DeathEff";
		GameObject obj = AssetPrefabFactory.Instance.GetAsset(effId);
		obj.transform.position = owner.transform.position;
		AssetPrefabFactory.Instance.ReclaimAsset(effId, obj, 5);
	}
}
