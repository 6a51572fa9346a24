/// <summary>
/// First-recharge reward amounts, plus the apples given on a later recharge.
/// </summary>
public class FirstRechargeConfig
{

    public int gold; 
    public int apple;
    public string extraReward;
    public string rewardIcon;
    public int rechargeAllreadyProvideApple;//再次充值能获得的Apple

    // Columns parsed by DataManager.InitFirstRecharge, in order (keys: LabelID, int(ProductKey)).
    public int ProductIndex;
    public int LabelID;
    public string ProductKey;       // item id credited (its PlayerPrefs key)
    public string ProductName;
    public int Price;

    // Further columns, read after DataManager's.
    public string icon;
    public int count;               // amount credited
}
