/*
 * Checks stamina, saved under key 55001 and shown as count/60 in the top bar. It can be bought
 * with diamonds (key 50000) from the Stamina add popup, and it regenerates from the time saved
 * under StaminaTime. Two tests move that time back to stand for device-clock minutes passing.
 */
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
            // 150 diamonds buy 30 stamina: stamina goes from 10 to 40 and diamonds from 1000 to
            // 850.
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
        // 149 diamonds is one short of 150, so BtnSure opens the shop and both counts stay
        // unchanged.
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 10, "50000", 149))
        {
            game.Do("click Start", "wait 1", "click Stamina/add", "wait 1", "click BtnSure", "wait 1");
            Assert.Contains("UIShop", game.Do("windows"));
            Assert.Equal(10, game.Pref("55001"));
            Assert.Equal(149, game.Pref("50000"));
        }
        // At 60, the maximum the top bar shows, the add button opens no exchange window.
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 60, "50000", 1000))
        {
            Assert.DoesNotContain("UIExchangeStamina", game.Do("click Start", "wait 1", "click Stamina/add", "wait 1", "windows"));
        }
    }

    [Fact]
    public void StaminaRegeneratesOnePointPerSixMinutesSinceTheSavedTime()
    {
        // At one point per six minutes, 13 minutes give two whole points, so 10 becomes 12 and the
        // spare minute is not counted.
        string thirteenMinutesAgo = DateTime.Now.AddMinutes(-13).ToFileTime().ToString();
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 10, "StaminaTime", thirteenMinutesAgo))
        {
            game.Do("click Start", "wait 1");
            Assert.Equal(12, game.Pref("55001"));
            Assert.Contains("\"12/60\"", game.Do("tree topRight"));
        }
    }

    [Fact]
    public void TimeSpentAtFullStaminaRefillsNothingLater()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 3, "55001", 60))
        {
            game.Do("click Start", "wait 1");
            // The device clock moves on 13 minutes at full stamina; then a battle spends a point.
            game.Type("UnityEngine.PlayerPrefs").GetMethod("SetString").Invoke(null, new object[] { "StaminaTime", DateTime.Now.AddMinutes(-13).ToFileTime().ToString() });
            game.Do("wait 0.1", "click DragBackground/Level3", "wait 3", "click Military1", "click Military2", "click StartGame");
            Assert.Contains("\"59/60\"", game.Do("click PauseGame", "wait 1", "click Center/Return", "wait 3", "tree topRight"));
            Assert.Equal(59, game.Pref("55001"));
        }
    }
}
