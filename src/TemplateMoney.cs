/// <summary>
/// One CSV row per currency type, with the icons used for it.
/// </summary>
public class TemplateMoney : Core.CSV.BaseTemplate
{
    public string name; //城墙名字
    public int mapID;
    public string gameObj; //游戏对象
    public string prefab;  //预制体
    public string attackLogo; //进攻图标
    public string iconLogo; //图标
    public string BuildingIcon; //建造图标
    public string IntroductionLogo;//介绍底板

    // Columns parsed by DataManager.InitMoney, in order (keys "1", "2", "3").
    public string Id;
    public int Num;                 // gold gained by one exchange
    public string Promotion_type;
    public string Prop;
    public string Action;
    public string Param_1;
    public string Quality;
    public string Unlock_level;

    // Further columns, read after DataManager's: three (material id, amount) choices.
    public string needType1;        // amount of need1
    public string need1;            // material id 50002-50004
    public string needType2;
    public string need2;
    public string needType3;
    public string need3;
}
