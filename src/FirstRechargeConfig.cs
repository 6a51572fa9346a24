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
}
