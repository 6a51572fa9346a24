/*
 * Assembles a building from a core block, two walls and a ground block, all sized from room data
 * looked up by level and icon name. Init must run before InitBlockData, since Type chooses the
 * core subclass. Wall deaths are counted so the ground collapses once both walls fall, and
 * SupportPointsRuined collapses every part at once. The core's death raises CoreDestory with the
 * icon name and type.
 */
using System;
using UnityEngine;
using Core.MVC;

public class ModelBuilding : Model {

	public string BuildingPrefabName { get; set; }
	public float Weaken { get; set; }

	public ModelBlock Core { get; set; }
	public ModelWall WallTop { get; set; }
	public ModelWall WallBottom { get; set; }
	public ModelGround Ground { get; set; }

	private BuildingTypes Type { get;  set; }
	protected int Col { get; set; }
	protected int Row { get; set; }
	
	private Vector3 m_Pos { get; set;}
	private int wallCount;
	private string m_icoName;

	public ModelBuilding () {}

	protected virtual void Init (int col, int row, BuildingTypes type) {
		
		Type = type;
		Col = col;
		Row = row;
		
		Weaken = 0.5f;
	}
	
	protected void InitBlockData(int level, string icoName, string prefabName) {
		// One count per wall created below; WallDestory counts down from here.
		wallCount = 2;
		BuildingPrefabName = "Building/Prefab/" + prefabName;
		m_icoName = icoName;
		
		// icoName must be a numeric string, since int.Parse throws otherwise. When no data is
		// found, the return leaves Core, both walls and Ground unset.
		RoomDatas roomData = CsvDoubleKeyManager.Instance.GetData<RoomDatas>( level, int.Parse( icoName ) );
		if (roomData == null) {
			return;
		}
		// Defense and Abstacle buildings get a ModelCoreDefense core; every other type gets a
		// ModelCoreRoom.
		if (Type == BuildingTypes.Defense || Type == BuildingTypes.Abstacle) {
			Core = new ModelCoreDefense();
		} else {
			Core = new ModelCoreRoom();
		}
		Core.Init (roomData.HP, Weaken, roomData.Defence, roomData.IcoName, CoreDestory);

		WallTop = new ModelWall();
		WallTop.Init(roomData.HP_Top, Weaken, roomData.Defence, roomData.WallName, WallDestory);

		WallBottom = new ModelWall();
		WallBottom.Init(roomData.HP_Bottom, Weaken, roomData.Defence, roomData.WallName, WallDestory);
		
		Ground = new ModelGround();
		// Ground takes zero defence and no callback, so its collapse reports nothing back here.
		Ground.Init(roomData.HP_Ground, Weaken, 0, roomData.GroundName, null);
	}
	
	protected virtual void CoreDestory() {
		RaiseEvent(EventTypes.CoreDestory, m_icoName, Type);
	}

	public void WallDestory() {
		// Each wall calls this once, when it dies. The second call brings the count to 0 and
		// collapses the ground.
		wallCount --;
		if (wallCount == 0) {
			Ground.Collapse();
		}
	}

	public Vector3 Pos {
		get {
			// Vector3.zero means "not computed yet", so a building whose grid position is the
			// origin recomputes it on every read.
			if (m_Pos == Vector3.zero) {
				m_Pos = ModelGrid.PointToPos(Col, Row);
			}
			return m_Pos;
		}
	}

	protected void Collapse() {
		Refresh( BuildingEvents.Collapse );
		// Shakes through the battlefield manager when it exists, otherwise through the activity
		// manager.
		if (ManagerBattlefield.Instance) {
			ManagerBattlefield.Instance.EnableShake();
		} else if (ManagerActivity.Instance) {
			ManagerActivity.Instance.EnableShake();
		}
	}

	public virtual void SupportPointsRuined() {
		Collapse();
		Core.Collapse();
		Ground.Collapse();
		WallTop.Collapse();
		WallBottom.Collapse();
	}
}
