/// <summary>
/// One level map (normal 1000+, difficult 2000+, activity 5001+...), keyed by Id. The first 22 fields
/// are DataManager's columns in order; the rest are the further columns the battle, the level lock and
/// the editor read. The ';' lists are never null ("" when empty).
/// </summary>
public class TemplateCastleMap
{
    // Columns parsed by DataManager.InitCastleMap, in order.
    public string Id;                       // map key; the editor's player id
    public int Level;
    public string RandomId;
    public string End_h;
    public string Start_h;
    public string End_b;
    public string Start_b;
    public int Middle_d;
    public string Start_xy;
    public string End_xy;
    public string Middle_xy;
    public string Army;
    public string Is_Talent;
    public string Army_Num;
    public string UnlockLevel;
    public string Difficulty;
    public string NeedGalaxyCastleCount;    // unlock gate "unitId;level" ("" = none)
    public string unlockAch;                // unlock gate: total stars needed ("" = none)
    public int GalaxyCastleIndex;
    public int TargetRoom;
    public string Date;
    public int MapHp;

    // Further columns, read after DataManager's.
    public string strRoomsId;               // ';' list: rooms 10000-19999 (10000 core), defences 20000-29999, defenders 10020001+
    public string strRoomsPosX;             // ';' list parallel to strRoomsId (grid column before ModelCastle's +5)
    public string strRoomsPosY;             // ';' list parallel to strRoomsId (grid row)
    public int coreId;                      // RoomsData outer key of this map's buildings
    public string starReward1;              // "type;id;count" triples for the 1st star
    public string starReward2;
    public string starReward3;
    public string winReward;                // "type;id;count" triples ("" = none)
    public string roomMilitarys;            // attacking troops "unitId;count;..."
    public string castleProps;              // props "propId;freeUses;..." ("" = no prop bar)
    public string missileCount;             // missiles given by the map "missileId;count;..."
    public string sealMilitary;             // troop unlocked on the first clear ("" = none)
    public int Strategy;                    // > 0 shows the strategy button
    public int CostStamina;                 // stamina spent at the start
    public int GetStaminaByWin;             // stamina needed on top of CostStamina
    public int DelayRound;                  // countdown started on the first placement (0 = none)
    public int RoomType;                    // RoomsData outer key shown as the castle level
    public int Limit;                       // stamina taken on a win
}
