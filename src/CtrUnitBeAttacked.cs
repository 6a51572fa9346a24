/*
 * Controller that unpacks unit status events and forwards each to the matching modelMilitary
 * method: hits, knockback, slower attacks, stopped movement and splash damage. Each handler
 * expects exact argument types in a fixed order, and a mismatched boxed type throws on the cast.
 * Only the splash handler finds its own targets, by overlapping a sphere on the Military layer.
 */
using Core.MVC;
using LumenWorks.Framework.IO.Csv;
using UnityEngine;

public class CtrUnitBeAttacked : Controller
{
    public CtrUnitBeAttacked() : base() { }

    public override void RegistEventHandle()
    {   
        AddEventHandler(EventTypes.UnitBeAttacked, UnitBeAttackedHandle);   // 单位受击
        AddEventHandler(EventTypes.UnitBeRepel, UnitBeRepelHandle);         // 单位受击击退
        AddEventHandler(EventTypes.UnitSubAttackSpeed, UnitSubAttackSpeedHandle);// 单位降低攻击速度
        AddEventHandler(EventTypes.UnitStopMove, UnitStopMoveHandle);       // 单位被减速
        AddEventHandler(EventTypes.UnitByRangeDamage, UnitByRangeDamageHandle); // 单位范围伤害
    }

    private void UnitBeAttackedHandle(object[] args)
    {
        // args[0] is cast with as, so an argument that is not a ModelUnit reaches UnitGetAttack as
        // null.
        ModelUnit modelUnit = args[0] as ModelUnit;
        int damageValue = (int)args[1];

        ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelUnit, damageValue);
    }

    // 士兵击飞 被击飞单位
    private void UnitBeRepelHandle(object[] args)
    {
        ModelUnit modelUnit = args[0] as ModelUnit;
        float repelDistance = (float)args[1];
        // repelDistance must be boxed as a float, not a double. forward is an int passed unchanged
        // to UnitRepel.
        int forward = (int)args[2];

        ModelBattlefield.Instance.modelMilitary.UnitRepel(modelUnit, repelDistance, forward);
    }

    // 士兵降低攻击速度
    private void UnitSubAttackSpeedHandle(object[] args)
    {
        ModelUnit target = args[0] as ModelUnit;
        // percent is an int and time a float. Both go to SubAttackSpeed unchanged.
        int percent = (int)args[1];
        float time = (float)args[2];
        ModelBattlefield.Instance.modelMilitary.SubAttackSpeed(target, percent,time);
    }

    // 单位减速
    private void UnitStopMoveHandle(object[] args)
    {
        ModelUnit modelUnit = args[0] as ModelUnit;
        // delayTime is the float duration handed to StopMove.
        float delayTime = (float)args[1];

        ModelBattlefield.Instance.modelMilitary.StopMove(modelUnit, delayTime);
    }

    // 单位范围伤害
    private void UnitByRangeDamageHandle(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        ModelBullet model = (ModelBullet)args[1];

        // Hits the Military layer, not the missile blast's layer; hit colliders must carry
        // a View.
        Collider[] gos = Physics.OverlapSphere(pos, model.splashRadius, (int)Layers.Military);

        // Every unit in the radius takes the full splashDamage, with no falloff by distance.
        foreach(Collider item in gos)
        {
            ModelUnit modelUnit = item.gameObject.GetComponent<View>().MyModel as ModelUnit;

            if (modelUnit == null)
                continue;
            ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelUnit, model.splashDamage);
        }
    }
}
