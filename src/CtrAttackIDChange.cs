/*
 * Stores the ID from a ChangeAttackID event in the battlefield model; missile IDs also pull the
 * main camera back.
 */
using Core.MVC;
using UnityEngine;

public class CtrAttackIDChange : Controller
{
	private void ChangeAttackIDHandle(object[] data)
	{
		int intID = int.Parse(data[0].ToString());
		ModelBattlefield.Instance.AttackID = intID;
		if (ConstantFun.IsMissile(intID))
		{
			Camera.main.SendMessage("MoveToFarthest");
		}
	}
	
	public override void RegistEventHandle()
	{
		base.AddEventHandler(EventTypes.ChangeAttackID, this.ChangeAttackIDHandle);
	}
}
