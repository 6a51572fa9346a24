/*
 * Sets up a building whose defense child is driven by the Timbo attack AI, obtained through
 * ToolExtensionMethod.Get.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;

/// <summary>
/// View timbo tower.
/// </summary>
public class ViewTimboTower : ViewBuilding {
	public ViewArtilleryDefense AD;

	public ViewTimboTower() : base() {
	}

	public override void Init(Model m) {
		base.Init (m);
		AD.Init (((ModelDefense)m).Core);
		DefenseAITimboAttack _AI = ToolExtensionMethod.Get<DefenseAITimboAttack>(AD.gameObject, false);
		AD.InitAI(_AI);
	}
}
