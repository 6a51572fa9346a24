/*
 * Registers the ceiling block in the grid as castle ground.
 */
using UnityEngine;

//天花板
public class ViewCeiling : ViewBlock  {

	public ViewCeiling() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid( GridItemType.CastleGround);
	}
}
