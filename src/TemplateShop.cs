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

    // Columns parsed by DataManager.InitShop, in order.
    public string ID;               // tab id: the item sold (50000 diamonds, 50005 gift packs, 40000/40001 missiles)
    public string Type;
    public string ShopType;
    public int Sort;
    public string Item;
    public string icb_id;

    // Further columns, read after DataManager's.
    public string spriteName;       // tab and item icon
    public string _PrefabName;      // "count;price;..." (up to 4 pairs; for 50005 "labelId;price", up to 2)
    public int _MoneyType;          // MoneyType: 1 RMB, 2 diamonds
    public string _buy;             // explanation text
    public string _btying;          // per-item privilege text, ';'-separated ("1" hides it)
}
