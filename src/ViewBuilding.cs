/*
 * Base view for buildings. Init places the object from its model and binds the collapse handler.
 * It registers the world position of each child of GridPosTransform as a grid monitor tied to the
 * model's SupportPointsRuined, then creates a state machine and an empty state table. When the
 * model raises Collapse, the handler shows a pooled smoke effect, returns the building to the
 * pool, plays a sound and returns the smoke a second later.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;
using System.Collections.Generic;

/// <summary>
///  下層建築View基底.
/// </summary>
public class ViewBuilding : View
{   
    public Transform		GridPosTransform = null; /// 使用的所有GridPosition. for SupportPoint.
    public BuildingTypes	BuildingType; /// 建築類型.
    public int				BindingLine = 0; /// 綁定的路線.
    /// <summary>
    /// 狀態機.
    /// </summary>
	public StateMachine<ViewBuilding>		
                                    attach_StateMachine = null; /// 當前機器狀態.
	/// <summary>
	/// 下層建築狀態集合.
	/// </summary>
	protected Dictionary<StateEnum, StateBase<ViewBuilding>> 
									States = null; /// 引用ViewBuilding.
    private GameObject CollapseObj = null;
	
	public ViewBuilding () : base()
	{        
    }
	
	public override void Init(Model m)
	{
		base.Init(m);
		BindEventHandler();
		
		// Init's model must be a ModelBuilding; this cast and the ones in AddMonitor and
		// CollapseHandle fail otherwise.
		transform.position = ((ModelBuilding)m).Pos;
		// 加入監視器.
        AddMonitor();
		

		attach_StateMachine	= new StateMachine<ViewBuilding>(this);
		States			= new Dictionary<StateEnum, global::StateBase<ViewBuilding>>();
	}

    #region override function
    /// <summary>
    /// 加入監視器.
    /// </summary>
    protected void AddMonitor()
	{
        List<Vector3> _ListPos = new List<Vector3>();
        // Enumerating a Transform yields only its direct children, so GridPosTransform's own
        // position is not added. The field must be assigned before Init runs.
        foreach (Transform _Tran in GridPosTransform) //GridPos
        {
            _ListPos.Add(_Tran.position);
        }
        ModelBattlefield.Instance.modelGrid.AddGridMonitor(_ListPos, ((ModelBuilding)_myModel).SupportPointsRuined);
	}
	#endregion

    #region MVC handler
    /// <summary>
    /// Collapses the handle.
    /// </summary>
    /// <param name="objs">Objs.</param>
    protected void CollapseHandle(params object[] objs)
    {
        CollapseObj = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Building/Prefab/CollapseSmoke");
        CollapseObj.transform.position = transform.position;
        // Deactivating and then activating makes a reused pooled instance go through a fresh
        // activation at its new position.
        CollapseObj.SetActive(false);

        CollapseObj.SetActive(true);
        // Weaken is passed to the pool's reclaim call along with the prefab name.
        ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(((ModelBuilding)_myModel).BuildingPrefabName, gameObject, ((ModelBuilding)_myModel).Weaken);
        ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/building_destroyed_01", null);
        ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("Building/Prefab/CollapseSmoke", CollapseObj, 1.0f);
    }
    #endregion

    #region override function

    /// <summary>
    /// 綁定事件回應方法.
    /// </summary>
    protected virtual void BindEventHandler()
    {
        base.BindModel(BuildingEvents.Collapse, this.CollapseHandle);
    }

    #endregion

    #region geter & seter
    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    public BuildingTypes Type
    {
        get { return BuildingType; }
        set { BuildingType = value; }
    }

    /// <summary>
    /// Gets the current state.
    /// </summary>
    /// <value>The current state.</value>
    public StateMachine<ViewBuilding> CurState
    {
        get { return attach_StateMachine; }
    }

    /// <summary>
    /// 取得當前狀態.
    /// </summary>
    /// <returns>當前狀態.</returns>
    /// <param name="_E">EnumFSMState.</param>
    public StateBase<ViewBuilding> GetState(StateEnum _E)
    {
        // Returns null for an unknown state. Init leaves States empty, so this holds for every
        // state until entries are added.
        if (!States.ContainsKey(_E))
        {
            return null;
        }
        return States[_E];
    }
    #endregion
}
