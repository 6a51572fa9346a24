/*
 * Controller that turns screen input events into battlefield actions. A click, or a long press
 * that reuses the same path, either selects a tower or creates the current AttackID at the tapped
 * scene position. Before that it checks for blocking windows, game state, crowding, stock and, for
 * props, price and cooldown. Guide taps create the unit with none of these checks. A
 * MouseStateChange to None clears the tower selection.
 */
using Core.MVC;
using LumenWorks.Framework.IO.Csv;
using System;
using UnityEngine;

public class CtrScreenBeClick : Controller
{
    public CtrScreenBeClick() : base() { }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.ClickMouse, ClickMouseHandle);
        AddEventHandler(EventTypes.LongPress, LongPresseHandle);
        AddEventHandler(EventTypes.GuideMouse, GuideMouseHandle);
        AddEventHandler(EventTypes.MouseStateChange, MouseStateChange);
    }

    private void ClickMouseHandle(object[] args)
    {
        // args[0] is a screen-space position. It is raycast from Camera.main here and converted
        // with ToScenePos further down.
        Vector3 pos = (Vector3)args[0];
        int modelID = ModelBattlefield.Instance.AttackID;
        // Nothing happens while a blocking window is shown.
        if (UIManager.GetInstance().IsNeedBlockWindowShow)
        {
            return;
        }
            
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit info;
        // A tap on the Defens layer selects a tower instead of placing anything,
        // unless a prop or missile is selected.
        if (!ConstantFun.IsProp(modelID) && !ConstantFun.IsMissile(modelID) && Physics.Raycast(ray, out info, 100f, (int)Layers.Defens))
        {
            ViewBlock viewBlock = info.transform.parent.gameObject.GetComponent<ViewBlock>();
            IndicatorManager.SelectTower(viewBlock);
            return;
        }

        Vector3 targetPos = pos.ToScenePos();
        // The battle-over and game-state checks are skipped entirely when no ManagerBattlefield
        // instance exists.
        if (ManagerBattlefield.Instance != null)
        {
            if (ManagerBattlefield.Instance.IsBattleOver || ToolSingleton<ManagerGameState>.Instance.GameState != GameState.GS_Game_Play)
                return;
        }
        

        if(ConstantFun.IsMilitary(modelID))
        {
            // A military unit is not placed if any nonempty cell lies within radius 2 of the
            // target.
            if(ModelBattlefield.Instance.modelGrid.IsNonemptyGridAround(targetPos, 2))
                return;
        }
        else if (ConstantFun.IsMissile(modelID))
        {
            // When the missile cannot be used, the shop opens with its ID, and execution still
            // continues to CreateMilitary below.
            if (!ModelBattlefield.Instance.modelInventory.CanUseInventory(modelID))
            {
                ShowWindowData createData = new ShowWindowData();
                createData.objUserData = modelID;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, createData);
            }
        }
        else if(ConstantFun.IsProp(modelID) && !ModelBattlefield.Instance.modelInventory.CanUseInventory(modelID))            
        {
            int useCount = ModelBattlefield.Instance.modelInventory.GetUseCount(modelID);
            // The prop's row is looked up by its ID and by the level stored in PlayerPrefs under
            // the ID's string, which defaults to 1.
            EffectProp effectData = CsvDoubleKeyManager.Instance.GetData<EffectProp>(modelID, PlayerPrefs.GetInt(modelID.ToString(), 1));
            if (effectData.goldCount.Equals(String.Empty) || effectData.goldCount.Equals("0"))
            {
                UIManager.GetInstance().ShowMessageBox(effectData.EffectName + "使用数量为0，不可再购买！", "知道了", o => UIManager.GetInstance().CloseMessageBox());
                return;
            }
            // goldCount holds semicolon-separated prices indexed by use count, and counts past the
            // end reuse the last price. For example, "10;20;40" with useCount 5 gives index 2,
            // price 40.
            string[] pricelist = effectData.goldCount.Split(new char[] {';'} );
            if (useCount >= pricelist.Length)
                useCount = pricelist.Length - 1;

            int count = PlayerPrefs.GetInt(50001.ToString(), 0);
            int price = int.Parse(pricelist[useCount]);
            // If the balance under key 50001 already covers the price, or the prop's cooldown is
            // above 0, an error message is shown and nothing is created.
            if(count >= price || ModelBattlefield.Instance.modelInventory.GetCDTime(modelID) > 0)
            {
                UIManager.GetInstance().ShowErrorMessage("CD时间未到！");
                return;
            }

            // Only the shortfall is offered for exchange. For example, price 40 with balance 15
            // gives 25; with ratio 0.1 that is 2.5, plus 0.5 gives 3.0, and the int cast makes 3.
            // The result is never below 1.
            price = price - count;
            float stamina = price * StuffExchange.Instance().getFloat(0,"ratio");
            stamina += 0.5f;
            if (stamina < 1)
                stamina = 1;
            // The confirm callback runs later. This method does not wait for it and goes on to
            // CreateMilitary.
            UIManager.GetInstance().ShowStaminaExchange(price,(int)stamina,"icon_jinbi",(o)=>
            {
                UIManager.GetInstance().HideWindow(WindowID.WindowID_StaminaExchange);
                int stamina1 = 50000;
                int count1 = PlayerPrefs.GetInt(stamina1.ToString(), 0);
                // If the balance under key 50000 is below the stamina cost, the shop opens for
                // 50000. Otherwise the shortfall is credited to key 50001 and the cost is deducted
                // from key 50000.
                if ((int)stamina > count1)
                {
                    ShowWindowData createData = new ShowWindowData();
                    createData.objUserData = (object)50000;
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop, createData);
                    return;
                }
                else
                {
                    int gold = 50001;
                    // count is read again here so the credit is added to the balance as it stands
                    // when the callback fires.
                    count = PlayerPrefs.GetInt(gold.ToString(), 0);
                    PlayerPrefs.SetInt(gold.ToString(), count + price);
                    PlayerPrefs.SetInt(stamina1.ToString(), count1 - (int)stamina);
                }
            });
        }


        // 士兵
        ModelBattlefield.Instance.modelMilitary.CreateMilitary(modelID, targetPos);

        // 增加倒计时
        UIGame uiGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
        // The countdown is shown only when the game window exists and play is still running.
        if (uiGame != null && ToolSingleton<ManagerGameState>.Instance.GameState == GameState.GS_Game_Play)
        {
            uiGame.ShowCountdown();
        }
    }

    private void GuideMouseHandle(object[] args)
    {
        Vector3 pos = (Vector3)args[0];

        Vector3 targetPos = pos.ToScenePos();

        int modelID = ModelBattlefield.Instance.AttackID;

        // Creates the current AttackID with none of the checks ClickMouseHandle makes.
        ModelBattlefield.Instance.modelMilitary.CreateMilitary(modelID, targetPos);
    }

    private void LongPresseHandle(object[] args)
    {
        // A long press behaves exactly like a click.
        ClickMouseHandle(args);
    }

    private void MouseStateChange(object[] args)
    {
        // args[0] must be a boxed int.
        MouseState mouseState = (MouseState)(int)args[0];
        if(mouseState == MouseState.None)
        {
            IndicatorManager.ClearSelectedTower();
        }
    }
}
