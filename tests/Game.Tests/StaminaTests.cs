using System;
using Xunit;

public class StaminaTests
{
    [Fact]
    public void TopBarStaminaAddConvertsDiamondsToStamina()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 10, "50000", 1000))
        {
            string popup = game.Do("click Start", "wait 1", "click Stamina/add", "wait 1", "tree PopUpRoot");
            Assert.Contains("diamondCount \"150\"", popup);
            game.Do("click BtnSure", "wait 1");
            Assert.Equal(40, game.Pref("55001"));
            Assert.Equal(850, game.Pref("50000"));
            Assert.Contains("\"40/60\"", game.Do("tree topRight"));
        }
    }

    [Fact]
    public void StaminaAddSendsShortBuyersToTheShopAndDoesNothingAtMax()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 10, "50000", 149))
        {
            game.Do("click Start", "wait 1", "click Stamina/add", "wait 1", "click BtnSure", "wait 1");
            Assert.Contains("UIShop", game.Do("windows"));
            Assert.Equal(10, game.Pref("55001"));
            Assert.Equal(149, game.Pref("50000"));
        }
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 60, "50000", 1000))
        {
            Assert.DoesNotContain("UIExchangeStamina", game.Do("click Start", "wait 1", "click Stamina/add", "wait 1", "windows"));
        }
    }

    [Fact]
    public void StaminaRegeneratesOnePointPerSixMinutesSinceTheSavedTime()
    {
        string thirteenMinutesAgo = DateTime.Now.AddMinutes(-13).ToFileTime().ToString();
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 10, "StaminaTime", thirteenMinutesAgo))
        {
            game.Do("click Start", "wait 1");
            Assert.Equal(12, game.Pref("55001"));
            Assert.Contains("\"12/60\"", game.Do("tree topRight"));
        }
    }
}
