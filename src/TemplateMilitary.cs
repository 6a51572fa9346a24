/// <summary>
/// One row per troop type and level. Both upgrade cost fields are integers, and stats such as speed
/// and attackRange are floats.
/// </summary>
public class TemplateMilitary
{
    public int troopsGroup;//兵种组数
    public string troopsName;//兵种名称
    public int level;//兵种等级
    public int mineral;//矿物
    public string upgradespell;//升级咒语
    public float speed;//初始移动速度
    public string gameObj;
    public int hitPoints;//符文塔攻击伤害
    public int defence;//对应兵种抗击力
    public int attack;//对应兵种攻击力
    public int moveConsume; //移动值消耗
    public float troopsHitVelocity;//攻击速度
    public float attackRange;//射程
    public string effect;//特效
    public int operationTime;//训练时间
    public string operationBuilding;//训练位置
    public int curBottomLine;//每秒伤害
    public int simplifiedmodel;//默认定位值
    public int upgradeGoldCost; //升级点金石消耗
    public int upgradeWoodCost; //升级金币消耗

    // Columns parsed by DataManager.InitMilitary, in order (keys: Type = unit id, Part = level).
    public int Order;
    public string Name;
    public int Type;
    public int Part;
    public string Describe;
    public float Reward;
    public string EXPName;
    public int EXPType;
    public int MissionID;
    public int Level;
    public int Num;
    public float Star;
    public float GoldReward;
    public string Item;
    public int StarIndex;
    public string IconID;           // icon sprite name
    public int GoldCost;            // gold (50001) needed to upgrade to this level
    public int DimondReward;
    public int TitleID;
    public int MilitaryID;

    // Further columns, read after DataManager's.
    public string _modelNamel;      // prefab name under Military/Prefab/ (a ViewUnit subclass)
    public int Attack;
    public int _maxAtkYL;
    public float _atkRange;
    public int _maxHp;
    public float _speed;
    public float _atkCD;
    public int Defense;
    public string _attribute;       // TemplateBullet id, "0" for none
    public int Stuff;               // material id (50002-50004) needed to upgrade to this level
    public int StuffCount;          // amount of that material
    public float CostDiamond;       // diamonds for the whole shortfall
    public int UnLockLevel;         // progress + 1 needed (unlock for level 1, upgrade for later levels)
    public string kind;             // key reported by the level statistics
}
