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
}
