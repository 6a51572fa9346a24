/*
 * Registers the wall block in the grid as a castle wall.
 */
using UnityEngine;

//墙壁显示
public class ViewWall : ViewBlock{

	public Transform axisNode;

	public ViewWall() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid( GridItemType.CastleWall );
	}
}
