/*
 * Holds the controller lists for each scene kind, keyed by CtrIndex value, behind a lazily created
 * singleton. Init must run before InitCTR or ReleaseCTR, because it creates the dictionary and
 * registers the lists. InitCTR and ReleaseCTR then call Init or Release on every controller of one
 * list, in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;

public class ManagerController {
	public enum CtrIndex {
		CtrIndex_MainScene = 0, //始终有效的controller
		CtrIndex_Battlefield = 1, //关卡战场的controller
		CtrIndex_ArenaField = 2, //竞技场
		CtrIndex_ActivityField = 3, //活动
		CtrIndex_FightingField = 4, //斗地主
		CtrIndex_Activity = 5
	};

	private static ManagerController _Instance;
	public static ManagerController Instance {
		get {
			if(_Instance == null) {
				_Instance = new ManagerController();
			}
			return _Instance;
		}
	}

	private Dictionary<int, List<Core.MVC.Controller>> m_dictController;

	public void Init() {
		this.m_dictController = new Dictionary<int, List<Core.MVC.Controller>>();

		this.InstanceMainSceneCTR();
	}

	private void InstanceMainSceneCTR() {
		#region Main Scene Logic Controller
		List<Core.MVC.Controller> listCtr = new List<Core.MVC.Controller>();
		listCtr.Add(new CtrEnterLevel());
		listCtr.Add(new CtrScreenChange());
		listCtr.Add(new CtrUILogic());
		listCtr.Add(new CtrGuidance());
		#endregion

		#region Battle Controller
		List<Core.MVC.Controller> battleCtr = new List<Core.MVC.Controller>();
		battleCtr.Add(new CtrAttackIDChange());
		battleCtr.Add(new CtrBulletHitUnit());
		battleCtr.Add(new CtrMissileExplode());
		battleCtr.Add(new CtrScreenBeClick());
		battleCtr.Add(new CtrUnitAttack());
		battleCtr.Add(new CtrMagicAttack());
		battleCtr.Add(new CtrUnitPunchAttack());
		battleCtr.Add(new CtrUnitBeAttacked());
		battleCtr.Add(new CtrGameOver());
		battleCtr.Add(new CtrExitGame());
		battleCtr.Add(new CtrSpoilsChange());
		#endregion
		
		// Only indices 0, 1, 4 and 5 are registered, and asking for any other throws
		// KeyNotFoundException.
		this.m_dictController.Add((int)CtrIndex.CtrIndex_MainScene, listCtr);
		this.m_dictController.Add((int)CtrIndex.CtrIndex_Battlefield, battleCtr);
		// Battlefield and Activity share one list object, so initialising or releasing either acts
		// on the same controller instances.
		this.m_dictController.Add((int)CtrIndex.CtrIndex_Activity, battleCtr);
		this.m_dictController.Add((int)CtrIndex.CtrIndex_FightingField, new List<Core.MVC.Controller> { new CtrGamePreview() });
	}

	public void InitCTR(int nIndex) {
		for(int i = 0; i < this.m_dictController[nIndex].Count; i++) {
			this.m_dictController[nIndex][i].Init();
		}
	}

	public void ReleaseCTR(int nIndex) {
		for(int i = 0; i < this.m_dictController[nIndex].Count; i++) {
			this.m_dictController[nIndex][i].Release();
		}
	}
}
