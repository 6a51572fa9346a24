/*
 * Controller for currency UI events. StaminaExchange opens an exchange dialog whose confirm
 * callback spends the PlayerPrefs balance under key 50000 to add to key 55001, then raises
 * DiamondChange. UpdateGoldHandle pushes the key 50001 balance into whichever open windows show
 * it. DiamondChangeHandle refreshes the top bar and reports the change through CallDeviceAPI.
 */
using UnityEngine;

public class CtrUILogic : Core.MVC.Controller
{
    public CtrUILogic() : base() { }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.StaminaExchange, StaminaExchange);   // 体力兑换
        AddEventHandler(EventTypes.GoldUpdate, UpdateGoldHandle);
        AddEventHandler(EventTypes.DiamondChange, DiamondChangeHandle);
    }

    // 体力兑换
    private void StaminaExchange(object[] args)
    {
        int count = (int)args[0];
        // The cost is count times the buyCount ratio, truncated by the int cast. For example,
        // count 5 with ratio 2.5 costs 12.
        float ratio = StaminaConfig.Instance().getFloat("buyCount");
        float gold = count * ratio;
        int consumeCount = (int)gold;
        UIManager.GetInstance().ShowStaminaExchange(count, consumeCount, "icon_tili", (o) =>
        {
            UIManager.GetInstance().HideWindow(WindowID.WindowID_StaminaExchange);
            int diamondKey = 50000;
            int diamond = PlayerPrefs.GetInt(diamondKey.ToString(),0);
            // If the balance is too low, the shop opens instead and no balance changes.
            if(consumeCount > diamond)
            {
                ShowWindowData createData = new ShowWindowData();
                createData.objUserData = 50000;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, createData);
                return;
            }
            else
            {
                int staminaKey = 55001;
                PlayerPrefs.SetInt(staminaKey.ToString(), PlayerPrefs.GetInt(staminaKey.ToString(),0) + count);
                // The cost is checked against the balance read when the callback fires, not when
                // the dialog opened.
                PlayerPrefs.SetInt(diamondKey.ToString(), diamond - consumeCount);
                UITopbar top = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
                if(top != null)
                {
                    top.SetDiamondCount(diamond - consumeCount);
                }
                // The arguments are the cost, false to mark a spend, key 55001 as the item ID, and
                // count as the level. DiamondChangeHandle reports them through ExpendVirtual.
                Core.MVC.NotifyManager.RaiseEvent(EventTypes.DiamondChange,new object[] {consumeCount, false, staminaKey, count});
            }
        });
    }

    private void UpdateGoldHandle(object[] args)
    {
        int countPlus = PlayerPrefs.GetInt(50001.ToString(), 0);
        UITopbar top = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
        // Each window is updated only if it is currently open.
        if (top != null)
        {
            top.gold = countPlus.ToString();
        }
        UIMoneyExchange shop = (UIMoneyExchange)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MoneyExchange);
        if (shop != null)
        {
            shop.moneyNum = countPlus.ToString();
        }

        UIMilitaryUpgrade upgrade = (UIMilitaryUpgrade)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_MilitaryUpgrade);
        if (upgrade != null)
        {
            upgrade.UpdateAllStuffCount();
        }

        UIGame game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        if(game != null)
        {
            game.GoldStr = countPlus.ToString();
        }
    }

    private void DiamondChangeHandle(object[] args)
    {
        // The arguments are amount, flag, item ID and level, in that order. Each cast throws if
        // the boxed type differs.
        int count = (int)args[0];
        bool isChange = (bool)args[1];
        int modelID = (int)args[2];
        int level = (int)args[3];
        UITopbar top = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
        if (top != null)
        {
            int diamondKey = 50000;
            top.SetDiamondCount(PlayerPrefs.GetInt(diamondKey.ToString(),0));
        }
        // true is reported as a reward with a fixed label. false is reported as a spend of the
        // item named by modelID, with level passed as the price argument.
        if (isChange)
        {
            CallDeviceAPI.GetInStance().RewardVirtual(count, "关卡奖励");
        }
        else
        {
            CallDeviceAPI.GetInStance().ExpendVirtual(ConstantFun.GetItemName(modelID), count, level);
        }
    }
}
