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
}
