using System;
using Xunit;

/// <summary>
/// The wheel opens lotteryTime (20) minutes of the device clock (DateTime.Now) after LotteryTime,
/// which every launch sets to now; game time (the host's wait) does not move that clock.
/// </summary>
public class LotteryTests
{
    [Fact]
    public void LotteryWaitsTwentyClockMinutesFromLaunchWhateverTheSaveSays()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "LotteryTime", "0"))
        {
            Assert.Matches("_time \"(20:00|19:5[0-9])\"", game.Do("click Start", "wait 1", "tree Lottery"));
            Assert.Contains("not clickable", game.Do("wait 60", "click BtnLottery"));
            Assert.DoesNotContain("UILottery", game.Do("windows"));
        }
    }

    [Fact]
    public void LotterySpinsOnceItsTimeHasComeAndPaysItsPrize()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 60))
        {
            game.Do("click Start", "wait 1");
            // The device clock moves on: the launch's LotteryTime is now 21 minutes old.
            game.Type("UnityEngine.PlayerPrefs").GetMethod("SetString").Invoke(null, new object[] { "LotteryTime", DateTime.Now.AddMinutes(-21).ToFileTime().ToString() });
            Assert.Contains("UILottery", game.Do("wait 0.1", "click BtnLottery", "wait 1", "windows"));
            int before = Rewards(game);
            string prize = game.Do("click Animal/Start", "wait 6", "tree UIShowPrizes(Clone)/count");
            int count = int.Parse(prize.Split('"')[1]);
            Assert.True(count > 0);
            Assert.Equal(before + count, Rewards(game));
            Assert.Contains("not clickable", game.Do("click Animal/Start"));
        }
    }

    private static int Rewards(GameRun game)
    {
        int sum = 0;
        foreach (string key in new[] { "40000", "40001", "50000", "50001", "50002", "50003", "50004", "55001" })
        {
            sum += game.Pref(key);
        }
        return sum;
    }
}
