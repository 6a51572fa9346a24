/// <summary>
/// One CSV row per room, giving its object, effect and text.
/// </summary>
public class TemplateRoom : Core.CSV.BaseTemplate
{
    public string gameObj; //游戏对象
    public string effectTak; //特效
    public string introduction; //描述
}
