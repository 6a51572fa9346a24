/*
 * A building view that also sets up its core, ceiling and two wall views from the parts of the
 * room model. When the core is destroyed, each wall whose grid cell exists and is empty is told to
 * collapse.
 */
using UnityEngine;
using Core.MVC;

/// <summary>
/// View room.
/// </summary>
public class ViewRoom : ViewBuilding
{
    public ViewCoreRoom	VCore; /// 中心方塊.
    public ViewCeiling	VCeiling; /// 天花板.
    public ViewWall		VLWall; /// 左牆.
    public ViewWall		VRWall; /// 右牆.
	
	public ViewRoom () : base()
	{        
    }
	
	public override void Init(Model m)
    {
        base.Init(m);
        VCore.Init(((ModelRoom)m).Core);
        VCore.SetDestoryAction(CoreDestoryAction);
        VCeiling.Init(((ModelRoom)m).Ground);
        VLWall.Init(((ModelRoom)m).WallTop);
        VRWall.Init(((ModelRoom)m).WallBottom);
        Type = ((ModelRoom)m).RoomType;
    }
    
    /// <summary>
    /// Cores the destory action.
    /// </summary>
    public void CoreDestoryAction()
    {
        // Grid cells are looked up by each wall's world position; if no cell is found, that wall
        // stays standing.
        SingleGridInfo _Info = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(VLWall.transform.position);
        if (_Info != null)
        {
            if (_Info.IsEmpty())
            {
                ((ModelBlock)VLWall.MyModel).Collapse();
            }
        }
        _Info = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(VRWall.transform.position);
        if (_Info != null)
        {
            if (_Info.IsEmpty())
            {
                ((ModelBlock)VRWall.MyModel).Collapse();
            }
        }
    }
}
