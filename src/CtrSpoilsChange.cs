/*
 * Controller for the SpoilsChange event. It plays a coin sound only when the change is nonzero,
 * and it passes every value, zero included, to the record model's RobGold.
 */
using Core.MVC;
using UnityEngine;


// 战利品变化
public class CtrSpoilsChange : Controller
{
    public CtrSpoilsChange() : base()
    {
    }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.SpoilsChange, SpoilsChangeHandler);
    }

    private void SpoilsChangeHandler(object[] args)
    {
        int changeValue = (int)args[0];
        if(changeValue != 0)
        {
            ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/steal_coins_01");
        }
        ModelBattlefield.Instance.modelRecord.RobGold(changeValue);
    }
}
