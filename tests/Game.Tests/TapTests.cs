using Xunit;

public class TapTests
{
    [Fact]
    public void TapsPlaceATroopRefuseOneByTheCastleThrowAMissileAndAskGoldForAProp()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 4, "55001", 60, "40000", 2))
        {
            game.Do("click Start", "wait 1", "click DragBackground/Level4", "wait 3", "click Military1", "click Military2", "click BottomRight/StartGame", "wait 1");
            // The camera shows world x 30 + (sx - 640) / 20.8, y 15 + (sy - 360) / 20.8; the castle starts at x 45.
            string placed = game.Do("tap 480 400", "tree ViewBattlefield/Military", "tree Table/Item1");
            Assert.Contains("ViewPenguinWarrior(Clone)", placed);
            Assert.Contains("lblCount \"4\"", placed);
            string refused = game.Do("tap 930 110", "tree UI Root/ErrorMessage", "tree Table/Item1");
            Assert.Contains("ErrorMessage \"距离建筑物太近\"", refused);
            Assert.Contains("lblCount \"4\"", refused);

            // A missile moves the camera back to the whole field (x 45 + (sx - 640) / 13.9, y 22.7 + ...).
            string thrown = game.Do("click missile1", "tap 668 87", "wait 3");
            Assert.Equal(1, game.Pref("40000"));
            Assert.Equal(1, game.Pref("40000use"));

            // The heal's one free use, then, past its 10 s cool-down, too little gold: the exchange.
            string free = game.Do("click effectProp1", "tap 480 400", "wait 11", "windows");
            Assert.DoesNotContain("UIExchangeStamina", free);
            string output = game.Do("tap 480 400", "wait 1", "windows", "tree PopUpRoot");
            Assert.Contains("UIExchangeStamina", output);
            Assert.Contains("staminaCount \"50\"", output);
            Assert.DoesNotContain("Error:", placed + refused + thrown + free + output);
        }
    }
}
