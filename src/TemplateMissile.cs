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
}
