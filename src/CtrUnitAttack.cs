/*
 * Controller for attack events. UnitAttack damages a ModelBlock. UnitAttackUnit damages a
 * ModelUnit and refreshes the game window's HP bar. MilitaryDie updates the level target's life
 * count for the unit ID in args[0]. AttackBoss is registered, but its handler does nothing.
 */
using Core.MVC;
using LumenWorks.Framework.IO.Csv;
using UnityEngine;

// 单位普通攻击
public class CtrUnitAttack : Controller
{
    public CtrUnitAttack()
        : base()
    {
    }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.UnitAttack, UnitAttackHandle);

        AddEventHandler(EventTypes.MilitaryDie, UnitDieHandle);
        AddEventHandler(EventTypes.UnitAttackUnit, UnitAttackUnit);
        AddEventHandler(EventTypes.AttackBoss, AttackBossHandle);
    }

    // 单位普通攻击
    private void UnitAttackHandle(object[] args)
    {
        ModelBlock attackedBlock = args[0] as ModelBlock;
        // Targets that are not blocks are ignored silently.
        if(attackedBlock == null)
        {
            return;
        }
        int totalDamageVal = (int)args[1];

        attackedBlock.GetAttack(totalDamageVal);
    }

    // 士兵死掉，更新关卡信息
    private void UnitDieHandle(object[] args)
    {
        UIGame game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        if(game == null)
        {
            return;
        }
        game.GameTarget.UpdateUnitLifeCount((string)args[0]);
    }

    // 单位攻击单位
    private void UnitAttackUnit(object[] args)
    {
        ModelUnit attackUnit = args[0] as ModelUnit;
        if(attackUnit == null)
        {
            return;
        }
        int attackVal = (int)args[1];

        // Damage goes to the unit's own GetAttack here, not through modelMilitary.UnitGetAttack.
        attackUnit.GetAttack(attackVal);
        UIGame game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        // The game window is used without a null check, so this event needs UIGame to be open.
        game.UpdateHPBar(attackUnit.HardBlood,attackUnit.MaxBlood);
    }

    private void AttackBossHandle(object[] args)
    {
    }
}
