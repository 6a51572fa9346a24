/*
 * Tracks a destructible piece with hit points, a flat defence and a death callback. GetAttack and
 * Collapse each turn IsAlive false at most once and only then call dieAction, while Frozen lowers
 * defence. Each change is announced through Refresh events.
 */
using System;
using UnityEngine;
using Core.MVC;

public class ModelBlock : Model {

	public int HP_DefensiveMax { get; set; }
	public int HP_Defensive { get; set; }
	public float Repair_HP { get; set; }
	
	protected bool IsAlive;

	private Action dieAction;
	private int Defnesive;
	private string m_icoName;
	public ModelBlock () {}
	public void Init(int HP_Defnesive_Max, float Repair_HP, int Defnesive, string icoName, Action dieAction) {
		this.HP_DefensiveMax = HP_Defnesive_Max;
		this.HP_Defensive = HP_Defnesive_Max;
		IsAlive = true;
		this.Repair_HP = Repair_HP;
		this.dieAction = dieAction;
		this.Defnesive = Defnesive;
		m_icoName = icoName;
	}

	public string IcoName {
		get {
			return m_icoName;
		}
	}

	public virtual void GetAttack(int attackValue) {
		if (HP_Defensive <= 0) {
			return;
		}
		// Defence is subtracted and every hit does at least 1: attack 10 against defence 4 does 6,
		// and attack 3 does 1.
		attackValue -= Defnesive;
		if (attackValue < 1) {
			attackValue = 1;
		}
		HP_Defensive -= attackValue;
		if (HP_Defensive < 0) {
			HP_Defensive = 0;
		}
		
		Refresh(BlockEvents.GetAttack, HP_Defensive);

		// The IsAlive guard stops a block that already collapsed from raising BeDestory or calling
		// dieAction a second time.
		if (HP_Defensive == 0 && IsAlive) {
			IsAlive = false;
			Refresh(BlockEvents.BeDestory);
			if (dieAction != null) {
				dieAction();
			}
		}
	}

	public virtual void Collapse() {
		if (IsAlive) {
			IsAlive = false;
			Refresh( BlockEvents.Collapse, null );
			if (dieAction != null) {
				dieAction();
			}
		}
	}

	//冻结
	public virtual void Frozen(float percent, float timer) {
		// Lowers defence permanently by a fraction: defence 10 with percent 0.3 becomes 7. The
		// timer is only passed on in the event.
		Defnesive -= (int)(Defnesive * percent);
		if (Defnesive < 0) {
			Defnesive = 0;
		}
		Refresh(BlockEvents.BeFrozen, timer);
	}

	public bool IAlive {
		get {
			return IsAlive;
		}
	}
}
