/*
 * Sets up a building whose defense child is driven by the DefenseAITornadoAttack component on that
 * child's object.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;

/// <summary>
/// View tornado tower.
/// </summary>
public class ViewTornadoTower : ViewBuilding {
	public ViewArtilleryDefense AD;

	public ViewTornadoTower() : base() {
	}

	public override void Init(Model m) {
		base.Init (m);
		AD.Init (((ModelDefense)m).Core);
		DefenseAITornadoAttack _AI = AD.gameObject.GetComponent<DefenseAITornadoAttack>();
		AD.InitAI(_AI);
	}
}
