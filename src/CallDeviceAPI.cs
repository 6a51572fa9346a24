using UnityEngine;

/// <summary>
/// 调用java方法
/// </summary>
public class CallDeviceAPI
{
    static CallDeviceAPI Instance = null;
    static AndroidJavaClass jc = null;
    static AndroidJavaObject jo = null;
    CallDeviceAPI() 
    {
    }

    public static CallDeviceAPI GetInStance()
    {
        // The activity is fetched once and cached with the singleton; this is not thread-safe.
        if (Instance == null)
        {
            Instance = new CallDeviceAPI();
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        return Instance;
    }

    /// <summary>
    /// 初始化sdk
    /// </summary>
    public void Initialization()
    {
        // Each Call names a Java method on the activity; a name or argument mismatch fails at run
        // time, not compile time.
        jo.Call("InitSdk");
    }

    /// <summary>
    /// 登陆
    /// </summary>
    public void LoginGame()
    {
        jo.Call("LoginGame");
    }

    /// <summary>
    /// 现金支付   支付编号,支付说明,支付金额
    /// </summary>
    public void PayMoney(string number,string description,int money)
    {
        jo.Call("PayMoney",number,description,money);
    }

    /// <summary>
    /// 注销登陆
    /// </summary>
    public void LogOut()
    {
        jo.Call("LogOut");
    }

    /// <summary>
    /// 第三方支付统计 self.lable   users.lable
    /// </summary>
    public void PayStat(int usesLaber,int selfLable)
    {
        // The ints are sent as floats, so the Java side must take float parameters.
        jo.Call("PayStat", (float)usesLaber, (float)selfLable);
    }

    /// <summary>
    /// count数量,virtualItem说明
    /// </summary>
    /// <param name="count"></param>
    /// <param name="virtualItem"></param>
    public void RewardVirtual(int count ,string virtualItem)
    {
        jo.Call("RewardVirtual", count, virtualItem);
    }

    /// <summary>
    /// 记录消费  物品number,物品数量使用，物品单价
    /// </summary>
    public void ExpendVirtual(string number, int count, int price)
    {
        // The third argument is described as a unit price, but DiamondChangeHandle passes a level
        // or count.
        jo.Call("ExpendVirtual", number, count, price);
    }

    /// <summary>
    /// 开始关卡
    /// </summary>
    public void LevelBegin(string number)
    {
        jo.Call("LevelBegin", number);
    }

    /// <summary>
    /// 赢取关卡
    /// </summary>
    public void LevelWin(string level)
    {
        jo.Call("LevelWin", level);
    }

    /// <summary>
    /// 输掉关卡
    /// </summary>
    public void LevelFail(string level ,string reason)
    {
        jo.Call("LevelFail", level, reason);
    }

    // 士兵升级统计
    public void MilitaryLevelStat(string modelId, string level)
    {
        jo.Call("MilitaryLevel",modelId,level);
    }
    /// <summary>
    /// 更多游戏
    /// </summary>
    public void MoreGame()
    {
        jo.Call("MoreGame");
    }
    /// <summary>
    /// 购买恢复
    /// </summary>
    public void ReStore()
    {

    }
}
