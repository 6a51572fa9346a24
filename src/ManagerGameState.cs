/*
 * Queues game-state changes and applies each one once. Setting State stores a pending value.
 * Update acts on it, records it as the value GameState returns and resets the pending value to
 * GS_NONE, so each change is handled once and reads lag writes by a frame. FightTeam stores a
 * string per team and level.
 */
using UnityEngine;
using System.Collections.Generic;

public enum GameState {
	GS_NONE,
	GS_Battle_Pre,			//战斗状态就绪，放置英雄
	GS_Main_Pre,				//主城
	GS_Game_Play,			//战斗状态
	GS_Game_Pause,			//暂停状态，可以在此状态下操作英雄升级，购买英雄等
	GS_Game_Over,			//战斗状态结束，战斗状态到此结束
	GS_Select_AttackItem		//战斗选择物品
};

/// <summary>
/// 游戏状态管理
/// </summary>
public class ManagerGameState : ToolSingleton<ManagerGameState> {
	private GameState _LastGameState;
	private GameState _GameState = GameState.GS_Battle_Pre;

	private bool _BTimeAccelerate;

	/// <summary>
	/// This is read only when a Play or Over state is applied, so a change takes effect at the next
	/// such state.
	/// </summary>
	public bool TimeAccelerate {
		set {
			this._BTimeAccelerate = value;
		}
	}

	public bool isPause;

	private int _TeamId;

	public int TeamID {
		get {
			return this._TeamId;
		}

		set {
			this._TeamId = value;
		}
	}

	private int _TeamLevel;

	public int TeamLevel {
		get {
			return this._TeamLevel;
		}

		set {
			this._TeamLevel = value;
		}
	}

	private Dictionary<string, string> Fight;

	// Entries are keyed by team id and team level, as "id|level".
	private string FightKey {
		get {
			return this._TeamId + "|" + this._TeamLevel;
		}
	}

	public string FightTeam {
		get {
			if(!Fight.ContainsKey(FightKey)) {
				return string.Empty;
			}
			return Fight[FightKey];
		}

		set {
			if(!Fight.ContainsKey(FightKey)) {
				Fight.Add(FightKey, value);
			}
			Fight[FightKey] = value;
		}
	}

	#region gameManagerState

	public override void  Awake ()
	{
		base.Awake ();

		this.Fight = new Dictionary<string, string>();
	}

	public GameState State {
		set {
			_GameState = value;
		}
	}

	public GameState GameState {
		get { return _LastGameState;}
	}

	void Update() {
		if (this._GameState != GameState.GS_NONE) {
			switch (_GameState) {
			case GameState.GS_Game_Play:
				if(this._BTimeAccelerate) {
					Time.timeScale = 2;
				}
				else {
					Time.timeScale = 1;
				}

				// During an activity, entering play clears the saved fight entry for the current
				// team and level.
				if((ManagerActivity.Instance))
					Fight[FightKey] = string.Empty;
				break;
			case GameState.GS_Game_Over: 
				if(this._BTimeAccelerate) {
					Time.timeScale = 2;
				}
				else {
					Time.timeScale = 1;
				}

				// Ends the battlefield battle if one exists, otherwise the activity battle.
				// Because the pending state is reset, this runs once each time GS_Game_Over is
				// set.
				if(ManagerBattlefield.Instance)
					ManagerBattlefield.Instance.GameOver();
				else if(ManagerActivity.Instance)
					ManagerActivity.Instance.GameOver();
				break;
			case GameState.GS_Game_Pause:
				Time.timeScale = 0;
				break;
			}
			_LastGameState = this._GameState;
			this._GameState = GameState.GS_NONE;
		}
	}
	#endregion
}
