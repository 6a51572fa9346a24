/// <summary>
/// One CSV row per shop item, keyed by the base template's ID.
/// </summary>
public class TemplateShop : Core.CSV.BaseTemplate
{
    public string Name; //道具名字
    public string gameObj; //游戏对象
    public string voiceNote; //战斗语音
    public int specialFunction;//专用功能
    public string code;//预设
    public string description;//描述
}
