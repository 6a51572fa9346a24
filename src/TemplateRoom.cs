/// <summary>
/// One CSV row per room, giving its object, effect and text.
/// </summary>
public class TemplateRoom : Core.CSV.BaseTemplate
{
    public string gameObj; //游戏对象
    public string effectTak; //特效
    public string introduction; //描述

    // Columns parsed by DataManager.InitNormalRoom, in order.
    public string Id;
    public string Type;
    public string Path_01;          // prefab name under Building/Prefab/ (ViewRoom)
}
