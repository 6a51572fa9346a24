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
}
