/*
 * Exposes static wrappers around native functions linked into the iOS app; each wrapper calls one
 * function and passes its arguments through unchanged. They cover initialisation, payment and its
 * statistics, virtual-currency rewards and spending, level begin, win and fail events,
 * military-level statistics, a more-games call and a call named ReStore.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SDKConectorIOS : MonoBehaviour
{
     /// <summary>
     /// __Internal resolves against code statically linked into the player, so these calls fail
     /// outside an iOS player build, where the native symbol cannot be found.
     /// </summary>
     [DllImport("__Internal")]  
    private extern static void Init();

    [DllImport("__Internal")]
    private extern static void Pay(string gameServers, string roleld, int sdkInfo);


    [DllImport("__Internal")]
    private extern static void PayStat(float p0, float p1);

    [DllImport("__Internal")]
    private extern static void RewardVirtual(int p0, string p1);


    [DllImport("__Internal")]
    private extern static void ExpendVirtual(string p0, int p1, int p2);


    [DllImport("__Internal")]
    private extern static void LevelBegin(string p0);


    [DllImport("__Internal")]
    private extern static void LevelWin(string p0);


    [DllImport("__Internal")]
    private extern static void LevelFail(string p0, string p1);


    [DllImport("__Internal")]
    private extern static void MilitaryLevelStat(string p0, string p1);

    [DllImport("__Internal")]
    private extern static void MoreGame();

    [DllImport("__Internal")]
    private extern static void ReStore();


    public static void IOSInit()
    {
        Init();
    }
    /// <summary>
    /// Arguments are matched by position: level goes to gameServers, pointId goes to roleld and
    /// exInfo goes to sdkInfo.
    /// </summary>
    public static void IOSPay(string level, string pointId, int exInfo)
    {
        Pay(level, pointId, exInfo);
    }

    public static void IOSPayStat(float p0, float p1)
    {
        PayStat(p0, p1);
    }

    public static void IOSRewardVirtual(int p0, string p1)
    {
        RewardVirtual(p0, p1);
    }
    public static void IOSExpendVirtual(string p0, int p1, int p2)
    {
        ExpendVirtual(p0, p1, p2);
    }
    public static void IOSLevelBegin(string p0)
    {
        LevelBegin(p0);
    }

    public static void IOSLevelWin(string p0)
    {
        LevelWin(p0);
    }

    public static void IOSLevelFail(string p0, string p1)
    {
        LevelFail(p0, p1);
    }

    public static void IOSMilitaryLevelStat(string p0, string p1)
    {
        MilitaryLevelStat(p0, p1);
    }
    public static void IOSMoreGame()
    {
        MoreGame();
    }

    public static void IOSReStore()
    {
        ReStore();
    }

}
