/*
 * Edit-mode castle view. On CreateBuilding it instantiates the building prefab under itself, with
 * a ViewEditRoom bound to the model. On SaveResult it shows a success or failure text in the
 * Result label, which is cleared after 3 s.
 */
using UnityEngine;
using Core.MVC;

public class ViewEditCastle : View
{
	private UILabel labResult;
	
	public ViewEditCastle() {}
	public override void Init(Model model)
	{
		base.Init(model);
		BindModel(EditEvents.CreateBuilding, CreateBuilding);
		BindModel(EditEvents.SaveResult, SaveResult);
	}
	protected void CreateBuilding(params object[] args)
	{
		ModelEditRoom building = (args[0] as ModelEditRoom);
		GameObject obj = (GameObject)Object.Instantiate(Resources.Load<GameObject>(building.modelPath));
		obj.transform.parent = transform;
		ViewEditRoom viewer = obj.AddComponent<ViewEditRoom>();
		viewer.Init(building);
	}
	
	protected void SaveResult(params object[] args)
	{
		if(labResult == null) {
			labResult = GameObject.Find("Result").GetComponent<UILabel>();
		}
		// While a message is still shown, further results are ignored.
		if(labResult.text != string.Empty) {
			return;
		}
		
		if((bool)args[0]) {
			labResult.text = "数据已保存";
		}else {
			labResult.text = "建筑摆放不合理，无法保存数据";
		}
		// setInterval cancels itself on its first call, so this clears the label once, after 3 s.
		InvokeRepeating("setInterval", 3f, 1f);
	}
	
	void setInterval()
	{
		labResult.text = string.Empty;
		CancelInvoke("setInterval");
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
