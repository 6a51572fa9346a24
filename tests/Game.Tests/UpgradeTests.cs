/*
 * Upgrades troops through the MilitaryBtn window, first through its guidance and then directly,
 * and checks the saved troop levels (keys like 10010001level) and the costs in keys 50001, 50002
 * and 50000 (diamonds). It also covers the button's progress lock, the level lock's link to the
 * upgrade window and the ready marker.
 */
using Xunit;

public class UpgradeTests
{
    [Fact]
    public void UpgradingATroopThroughItsGuidanceRaisesItsLevelAndTakesTheCost()
    {
        // Progress 7 lets MilitaryBtn open, and the first visit shows UIGuidance10.
        using (GameRun game = new GameRun("AC_Small_Level", 7, "50001", 1000, "50002", 100))
        {
            Assert.Contains("UIGuidance10", game.Do("click Start", "wait 1", "click MilitaryBtn", "wait 1", "windows"));
            // The three guidance clicks, in order, point at the troop, upgrade it and close the
            // tutorial.
            game.Do("click right/first/Button", "click UIGuidance10(Clone)/upgradeBtn(Clone)", "click left/third/Button", "wait 1");
            Assert.Equal(2, game.Pref("10010001level"));
            Assert.Equal(900, game.Pref("50001"));
            // Level 1 to 2 costs 100 of key 50001 (1000 becomes 900) and 3 of key 50002 (100
            // becomes 97).
            Assert.Equal(97, game.Pref("50002"));
            Assert.Contains("level \"lv-2\"", game.Do("tree Center"));
            Assert.DoesNotContain("UIGuidance10", game.Do("windows"));
        }
    }

    [Fact]
    public void ShortfallIsPaidInDiamondsOrSentToTheShopAndMaxLevelHidesTheButton()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "10010001level", 2, "50002", 1, "50000", 30))
        {
            game.Do("click Start", "wait 1", "click MilitaryBtn", "wait 1", "click Center/upgradeBtn", "wait 1");
            // At level 2 with only 1 of key 50002, the shortfall is priced at exactly the 30
            // diamonds held.
            Assert.Contains("count \"30\"", game.Do("tree Center/Diamond"));
            game.Do("click Center/Btns/LeftBtn", "wait 1");
            Assert.Equal(3, game.Pref("10010001level"));
            Assert.Equal(0, game.Pref("50000"));
            Assert.Equal(0, game.Pref("50002"));
            // The paid upgrade reaches level 3, the maximum, so the upgrade button is inactive.
            Assert.Contains("no active object", game.Do("click Center/upgradeBtn"));
            // "#2" selects the second troop. With no diamonds left, paying opens the shop and that
            // troop stays at level 1.
            game.Do("click MilitaryList/TopItemPrefab(Clone)#2", "click Center/upgradeBtn", "wait 1", "click Center/Btns/LeftBtn", "wait 1");
            Assert.Contains("UIShop", game.Do("windows"));
            Assert.Contains("使用人民币购买钻石", game.Do("tree Center/explain"));
            Assert.Equal(1, game.Pref("10010002level", 1));
        }
    }

    [Fact]
    public void MilitaryButtonWaitsForTheSeventhLevel()
    {
        // At progress 6 the button opens no upgrade window, and the message refers to the seventh
        // level.
        using (GameRun game = new GameRun("AC_Small_Level", 6))
        {
            string windows = game.Do("click Start", "wait 1", "click MilitaryBtn", "wait 1", "windows");
            Assert.DoesNotContain("UIMilitaryUpgrade", windows);
            Assert.Contains("第7关", game.Do("tree Message"));
        }
    }

    [Fact]
    public void LevelLockNamesTheTroopLevelNeededAndGoesToItsUpgrade()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 20))
        {
            // Level21 is locked on troop 10010001 at level 2, and its item2 row names that troop
            // and level.
            string lockText = game.Do("click Start", "wait 1", "click DragBackground/Level21", "wait 1", "tree item2");
            Assert.Contains("企鹅战士[ff0000]达到2级", lockText);
            // The row's button opens the upgrade window on the same troop.
            Assert.Contains("UIMilitaryUpgrade", game.Do("click item2/Button", "wait 1", "windows"));
            Assert.Contains("name \"企鹅战士\"", game.Do("tree Center/name"));
        }
    }

    [Fact]
    public void TheReadyMarkerShowsForTheLastUpgradeUntilItIsDone()
    {
        // From level 2 with enough materials, the troop's last upgrade is ready, so the list shows
        // the mIcon marker until the upgrade is done.
        using (GameRun game = new GameRun("AC_Small_Level", 7, "10010001level", 2, "50001", 1000, "50002", 100))
        {
            Assert.Contains("mIcon", game.Do("click Start", "wait 1", "click MilitaryBtn", "wait 1", "tree MilitaryList"));
            Assert.DoesNotContain("mIcon", game.Do("click Center/upgradeBtn", "wait 1", "tree MilitaryList"));
        }
    }
}
