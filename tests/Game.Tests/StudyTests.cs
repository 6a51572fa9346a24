/*
 * Upgrades study props through BtnStudy and checks the prop levels (keys 60001, 60002) and the
 * materials taken from keys 50002 and 50003. When materials are short, the gap is priced in
 * diamonds (key 50000), and the same price must come out under a comma-decimal culture.
 */
using Xunit;

public class StudyTests
{
    [Fact]
    public void StudyUpgradeRaisesThePropLevelAndTakesTheMaterials()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "50002", 100, "50003", 100))
        {
            // Prop 60001 goes from level 1 to 2 and takes 5 of each material: 100 becomes 95.
            game.Do("click Start", "wait 1", "click BtnStudy", "wait 1", "click upgradeInfo/upgradeBtn", "wait 1");
            Assert.Equal(2, game.Pref("60001"));
            Assert.Equal(95, game.Pref("50002"));
            Assert.Equal(95, game.Pref("50003"));
            // The item shows level 2 of a maximum of 3.
            Assert.Contains("lblCount \"2/3\"", game.Do("tree ItemGrid"));
        }
    }

    [Fact]
    public void ShortfallIsPaidInDiamondsOrSentToTheShopAndMaxLevelHidesTheButton()
    {
        // Key 50002 holds only 4 for the level-3 upgrade, and the shortfall is priced at exactly
        // the 2 diamonds held.
        using (GameRun game = new GameRun("AC_Small_Level", 7, "60001", 2, "50002", 4, "50003", 20, "50000", 2))
        {
            game.Do("click Start", "wait 1", "click BtnStudy", "wait 1", "click upgradeInfo/upgradeBtn", "wait 1");
            Assert.Contains("count \"2\"", game.Do("tree Center/Diamond"));
            game.Do("click Center/Btns/LeftBtn", "wait 1");
            // Paying through LeftBtn spends both diamonds, all of key 50002 and 10 of key 50003:
            // 20 becomes 10.
            Assert.Equal(3, game.Pref("60001"));
            Assert.Equal(0, game.Pref("50000"));
            Assert.Equal(0, game.Pref("50002"));
            Assert.Equal(10, game.Pref("50003"));
            // At level 3 the upgrade button is inactive.
            Assert.Contains("no active object", game.Do("click upgradeInfo/upgradeBtn"));
            // The second prop's shortfall meets zero diamonds, so LeftBtn opens the shop and prop
            // 60002 stays at level 1.
            game.Do("click ItemGrid/StudyItem(Clone)#2", "click upgradeInfo/upgradeBtn", "wait 1", "click Center/Btns/LeftBtn", "wait 1");
            Assert.Contains("UIShop", game.Do("windows"));
            Assert.Equal(1, game.Pref("60002", 1));
            Assert.Equal(10, game.Pref("50003"));
        }
    }

    [Fact]
    public void AShortfallCostsTheSameDiamondsOnADeviceWithDecimalCommas()
    {
        // The run is inside WithDecimalCommas, so the diamond price is computed under a culture
        // that writes decimals with commas, and it must still be 2.
        GameRun.WithDecimalCommas(() =>
        {
            using (GameRun game = new GameRun("AC_Small_Level", 7, "60001", 2, "50002", 4, "50003", 20, "50000", 2))
            {
                game.Do("click Start", "wait 1", "click BtnStudy", "wait 1", "click upgradeInfo/upgradeBtn", "wait 1");
                Assert.Contains("count \"2\"", game.Do("tree Center/Diamond"));
            }
        });
    }
}
