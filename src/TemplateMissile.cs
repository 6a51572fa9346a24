/// <summary>
/// One CSV row per missile type, whose IDs fall in 40000 to 49999 per ConstantFun.IsMissile.
/// </summary>
public class TemplateMissile : Core.CSV.BaseTemplate
{
    public string name; //城墙名字
    public string gameObj; //游戏对象
    public int hitPoint; //单位建筑可承受攻击次数
    public int defence; //抗攻击力
    public string effectTak; //特效
    public int attack; // 攻击力
    public int attackRange; // 攻击距离
    public int troopsLimit; // 兵种数量上限
    public string component; // 构件
    public float groupingDuration; // 组投掷间隔
    public int specialAttack; //特殊攻击

    // Columns parsed by DataManager.InitMissile, in order.
    public string Id;
    public string Type;
    public int Temp_type;
    public int Distance;
    public string Hit_target;
    public int Demage_num;          // damage
    public int Demage_range;        // blast radius
    public int Speed;
    public string Speed_type;
    public float Angle;
    public int MissileKind;         // ModelMissile.MissileType: 1 attack, 2 frozen

    // Further columns, read after DataManager's.
    public string picturePath;      // icon sprite name
    public string strName;          // prefab name under Missile/Prefab/ (ViewMissile)
    public int attackEffect;
    public int missileBomb;
    public float effectTime;        // frozen time
    public int ExplodeWidth;        // cells a cross-shaped blast reaches sideways
    public int ExplodeHeight;       // and up and down
}
