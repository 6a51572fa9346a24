/// <summary>
/// Per-room flags and limits; hidden, popUpHint and onlyOne are integer flags.
/// </summary>
public class RoomDatas
{
	
		public int hidden; //隐藏显示控制
		public int popUpHint; //弹出显示控制
		public int onlyOne; //每个基地只有一个（核心建筑）
		public int buildLimit; //上限值
		public int guideLimit; //引导上限值
		public string buildChoose; //类型小类
		public int typeBuild; //类型大类
		public string englishName; //美术资源使用
		public int buildingsLevelLimit; //建造等级限制，对应的大本营等级要求
		public string icon; //图标
		public int hitPoint; //攻击血
		public float volume; //体积
		public int showGuid;
public int attackGtID;

    // Columns parsed by DataManager.InitRoomsData, in order (keys: roomDoodadID = map coreId, designID = building id).
    public int roomDoodadID;
    public int designID;
    public int roomDoodadType;
    public int roomType;
    public int posX;
    public string posY;
    public int width;
    public string height;
    public int itemType;
    public string itemValue;
    public int itemScale;
    public float hp;
    public int gold;                // spoils a room gives up as it is damaged
    public int bulletType;          // TemplateBullet id of a defence

    // Further columns, read after DataManager's.
    public int HP;                  // core block
    public int HP_Top;              // top wall
    public int HP_Bottom;           // bottom wall
    public int HP_Ground;           // ground block
    public int Defence;
    public string IcoName;          // core texture name(s), '<'-separated
    public string WallName;         // wall texture name(s)
    public string GroundName;       // ground texture name(s)
    public float defLevel;          // a defence's attack range
}
