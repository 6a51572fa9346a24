/// <summary>
/// One CSV row per editable room; cash and gold are integer costs.
/// </summary>
public class TemplateEditRoom : Core.CSV.BaseTemplate
{
    public string bitMap; //位数 
    public string startBit; //位始
    public string endBit; //位终
    public int spaceNum; //占位数
    public int cash; //对象提示
    public int gold;//对象提示
    public string model;//模型

    // Columns parsed by DataManager.InitEditRoom, in order.
    public string Id;
    public string Name;
    public string Type;
    public int RoomWidth;           // grid cells
    public int RoomHeight;
    public int Cost;
    public string EditType;

    // Further columns, read after DataManager's (model above is read from a column too).
    public string tipID;
    public int type;                // BuildingTypes
}
