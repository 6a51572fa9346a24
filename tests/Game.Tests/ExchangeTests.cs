/*
 * Checks the exchange reached from the gold panel. With enough material it spends it and shows the
 * gold in two places; without enough it shows a message and changes no saved count.
 */
using Xunit;

public class ExchangeTests
{
    [Fact]
    public void ExchangeTurnsMaterialsIntoGold()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "50004", 20))
        {
            game.Do("click Start", "wait 1", "click Gold/add", "wait 1", "click ItemGrid/itemPrefab(Clone)#9", "wait 1");
            // The run is seeded with 20 of 50004, so 5 left means 15 were spent and 1000 was
            // credited to 50001.
            Assert.Equal(5, game.Pref("50004"));
            Assert.Equal(1000, game.Pref("50001"));
            Assert.Contains("Gold \"1000\"", game.Do("tree topRight"));
            Assert.Contains("Self \"1000\"", game.Do("tree Self"));
        }
    }

    [Fact]
    public void ExchangeShortOfMaterialsShowsWhyAndChangesNothing()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "50002", 1))
        {
            game.Do("click Start", "wait 1", "click Gold/add", "wait 1", "click ItemGrid/itemPrefab(Clone)", "wait 1");
            Assert.Contains("材料不足", game.Do("tree Message"));
            Assert.Equal(1, game.Pref("50002"));
            Assert.Equal(0, game.Pref("50001"));
        }
    }
}
