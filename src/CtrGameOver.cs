/*
 * Decides when a battle ends by listening to several events and funnelling them into GameOver. A
 * destroyed core, a timeout or an explicit EndGame ends the game at once. Running out of inventory
 * ends it only together with an empty military: either it is already empty at that moment, or a
 * later AttackItemClear event arrives.
 */
using Core.MVC;
using UnityEngine;

public class CtrGameOver : Controller
{
	public override void Init()
	{
		base.Init();
		// m_inventoryExhausted stays false until inventory is exhausted, so AttackItemClear ends the game
		// only after that.
		this.m_inventoryExhausted = false;
	}
	
	/// <summary>
	/// paramList holds a building name string and a boxed int BuildingTypes. Castle info refreshes
	/// for every destroyed building, but only RoomCore ends the game.
	/// </summary>
	private void CoreDestoryHandle(object[] paramList)
	{
		ModelBattlefield.Instance.modelCastle.CoreDestory((string)paramList[0], (BuildingTypes)((int)paramList[1]));
		UIGame gameWindow = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
		gameWindow.GameTarget.UpdateCastleInfo();
		if ((int)paramList[1] == (int)BuildingTypes.RoomCore)
		{
			gameWindow.UpdateHPBar(0, 1);
		    GameOver();
		}
	}
	
	private void EndGameHandle(object[] paramList)
	{
	    GameOver();
	}
	
	/// <summary>
	/// Both orders are covered: if the troops are already gone, the game ends now; otherwise the
	/// flag lets AttackItemClear end it later.
	/// </summary>
	private void InventoryExhaustedHandle(object[] paramList)
	{
		this.m_inventoryExhausted = true;
		if (ModelBattlefield.Instance.modelMilitary.EmptyMilitary)
		GameOver();
	}
	
	private void AttackItemClearHandle(object[] paramList)
	{
		if (this.m_inventoryExhausted)
		GameOver();
	}
	
	/// <summary>
	/// Can run more than once, for example after a core loss followed by TimeOut; each call just
	/// sets the same two values again.
	/// </summary>
	private void GameOver()
	{
		ToolSingleton<ManagerGameState>.Instance.isPause = false;
		ToolSingleton<ManagerGameState>.Instance.State = GameState.GS_Game_Over;
	}
	
	public override void RegistEventHandle()
	{
		base.AddEventHandler(EventTypes.CoreDestory, this.CoreDestoryHandle);
		base.AddEventHandler(EventTypes.TimeOut, this.EndGameHandle);
		base.AddEventHandler(EventTypes.EndGame, this.EndGameHandle);
		base.AddEventHandler(EventTypes.InventoryExhausted, this.InventoryExhaustedHandle);
		base.AddEventHandler(EventTypes.AttackItemClear, this.AttackItemClearHandle);
	}
	
	private bool m_inventoryExhausted;
}
