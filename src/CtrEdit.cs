/*
 * Routes castle-editor events to ModelEditCastle. Except LoadCastle, each handler passes its event
 * data unchanged to the model method of the same name, so all editing state lives in the model.
 * LoadCastle combines two model calls to rebuild a castle from an ID.
 */
using Core.MVC;
using UnityEngine;

public class CtrEdit : Controller
{
	public override void RegistEventHandle()
	{
		base.AddEventHandler(EditorEvents.ClickBuildingIcon, this.CreateBuilding);
		base.AddEventHandler(EditorEvents.EditDragBuiding, this.MoveBuilding);
		base.AddEventHandler(EditorEvents.EditSelectBuiding, this.SelectBuilding);
		base.AddEventHandler(EditorEvents.EditDragEnd, this.DragEnd);
		base.AddEventHandler(EditorEvents.EditSave, this.EditSave);
		base.AddEventHandler(EditorEvents.EditClear, this.EditBuildingClean);
	    base.AddEventHandler( EventTypes.LoadCastle, this.LoadCastle );
	    base.AddEventHandler( EditorEvents.EditDeleteBuiding, this.DeleteBuilding );
	}
	
	private void CreateBuilding(object[] data)
	{
	    ModelEditCastle.Instance.CreateBuilding(data);
	}
	
	private void MoveBuilding(object[] data)
	{
	    ModelEditCastle.Instance.MoveBuilding(data);
	}
	
	private void SelectBuilding(object[] data)
	{
	    ModelEditCastle.Instance.SelectBuilding(data);
	}
	
	private void DragEnd(object[] data)
	{
	    ModelEditCastle.Instance.DragEnd(data);
	}
	
	private void EditSave(object[] data)
	{
	    ModelEditCastle.Instance.EditSave(data);
	}
	
	private void EditBuildingClean(object[] data)
	{
	    ModelEditCastle.Instance.EditBuildingClean(data);
	}
	
	private void LoadCastle(object[] data)
	{
	    // The clear step runs before BuildCastle, on the same data array. data[0] must be a boxed
	    // int, or the unboxing cast throws InvalidCastException.
	    ModelEditCastle.Instance.EditBuildingClean(data);
	    ModelEditCastle.Instance.BuildCastle((int) data[0]);
	}
	
	private void DeleteBuilding(object[] data)
	{
	    ModelEditCastle.Instance.DeleteBuilding(data);
	}
}
