/*
 * These tests play activity levels end to end and check the gate on the window, the unlock rules
 * for each difficulty and the map range each one draws from. They also check stamina spent at
 * start and on a win, rewards scaled by stars, and how the best star count is kept. The Map helper
 * reads the loaded map id by reflection, so tests can check the map's range and whether a restart
 * kept it.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Activity levels: categories, difficulties, their random maps and scaled rewards.</summary>
public class ActivityTests
{

    /// <summary>
    /// Gets ModelBattlefield through its static Instance property and returns CurEditBattlefield,
    /// the id of the map being played, as a string.
    /// </summary>
    private static string Map(GameRun game)
    {
        object model = game.Type("ModelBattlefield").GetProperty("Instance").GetValue(null);
        return (string)model.GetType().GetProperty("CurEditBattlefield").GetValue(model);
    }

    /// <summary>
    /// Won runs inside WithDecimalCommas, so the "70%" ratio and the scaled amounts must come out
    /// the same under a comma decimal separator.
    /// </summary>
    [Fact]
    public void AWonActivityPaysItsStarScaledRewardsAndSavesItsStars()
    {
        // On a device with decimal commas the ratios read the same.
        GameRun.WithDecimalCommas(Won);
    }

    private static void Won()
    {
        // The save pairs set normal progress to 10, ActivityGuidance to 1, 20 stamina (55001) and
        // 1000 gold (50001).
        using (GameRun game = new GameRun("AC_Small_Level", 10, "ActivityGuidance", 1, "55001", 20, "50001", 1000))
        {
            Assert.Contains("UIActivity (WindowID_Activity)", game.Do("click Start", "wait 1", "click BottomRight/BtnActivity", "wait 2", "windows"));
            // Melee, difficulty I: one of maps 5001-5020, stamina 2 to start and 4 on a win.
            string battle = game.Do("click ItemGrid/DiafficultyItem1", "wait 3", "windows", "tree StartGame");
            Assert.Contains("UIGame (WindowID_Game)", battle);
            // The StartGame count of 6 is the 2 stamina taken at start plus the 4 taken on a win.
            Assert.Contains("count \"6\"", battle);
            Assert.InRange(int.Parse(Map(game)), 5001, 5020);
            game.PickThreeAndStart();
            // Troops dropped over open ground walk to the castle and break it.
            game.DropFiveTroops();
            string result = game.Do("wait 60", "windows", "tree UIActivityResult(Clone)");
            Assert.Contains("UIActivityResult (WindowID_ActivityResult)", result);
            // Two stars: 70% of 324 gold and of 61 of material 50002.
            Assert.Contains("StarWin [BattleStatisticStar]\n    Star1\n    Star2\n  ", result);
            Assert.Contains("percent \"70%\"", result);
            // 70% of 324 is 226.8, shown as 226, so the fraction is dropped. Likewise 70% of 61 is
            // 42.7, shown as 42.
            Assert.Contains("text \"226\"", result);
            Assert.Contains("text \"42\"", result);
            Assert.Equal(1226, game.Pref("50001"));
            Assert.Equal(42, game.Pref("50002"));
            // 70001 holds the stars saved for melee difficulty I.
            Assert.Equal(2, game.Pref("70001"));
            // 20 - 2 - 4 = 14.
            Assert.Equal(14, game.Pref("55001"));
        }
    }

    [Fact]
    public void ADifficultyOpensOnItsStarsAndProgressElseShowsItsLock()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 10, "ActivityGuidance", 1, "70001", 3, "55001", 20))
        {
            string grid = game.Do("click Start", "wait 1", "click BottomRight/BtnActivity", "wait 2", "tree ItemGrid");
            Assert.Contains("DiafficultyItem1 [DifficultItem]\n    Stars\n      Star1\n      Star2\n      Star3\n  DiafficultyItem2 [DifficultItem]\n    Stars\n  DiafficultyItem3 [DifficultItem]\n    Stars\n    _disableIcon", grid);
            // Difficulty III wants 3 stars on II and normal level 20 passed.
            string locked = game.Do("click ItemGrid/DiafficultyItem3", "wait 1", "windows", "tree PopUpRoot");
            Assert.Contains("1.需要3星通关[32CD32]难度II\\n\\n[ffffff]2.需要通关第[32CD32] 20普通关", locked);
            Assert.DoesNotContain("UIGame", locked);
            // Button1 closes the lock popup, and difficulty II is then open to enter.
            Assert.Contains("UIGame", game.Do("click Button1", "wait 1", "click ItemGrid/DiafficultyItem2", "wait 3", "windows"));
            Assert.InRange(int.Parse(Map(game)), 5101, 5120);
        }
        // At normal progress 9 the activity window itself stays shut.
        using (GameRun game = new GameRun("AC_Small_Level", 9))
        {
            // The activity window itself opens from normal level 10 on.
            string gate = game.Do("click Start", "wait 1", "click BottomRight/BtnActivity", "wait 2", "windows", "tree PopUpRoot");
            Assert.Contains("通关[32CD32]第10关[ffffff]后才能开启", gate);
            Assert.DoesNotContain("UIActivity", gate);
        }
    }

    [Fact]
    public void ALossPaysNothingAndBestStarsAreKeptOnlyIfBetter()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 10, "ActivityGuidance", 1, "70001", 3, "55001", 20, "50001", 1000))
        {
            game.Do("click Start", "wait 1", "click BottomRight/BtnActivity", "wait 2", "click ItemGrid/DiafficultyItem1", "wait 3");
            game.PickThreeAndStart();
            // Raising EndGame ends the battle with no win, so the battle counts as a loss.
            game.Raise("EventTypes.EndGame");
            string lost = game.Do("wait 4", "tree UIActivityResult(Clone)");
            Assert.Contains("  Fail", lost);
            Assert.DoesNotContain("jiangli", lost);
            Assert.Equal(1000, game.Pref("50001"));
            Assert.Equal(0, game.Pref("50002"));
            // Only the 2 stamina taken at start is spent: 20 - 2 = 18.
            Assert.Equal(18, game.Pref("55001"));
            // A two-star win under a three-star record pays its share and keeps the record.
            game.Do("click Restart", "wait 3");
            game.PickThreeAndStart();
            game.DropFiveTroops();
            Assert.Contains("percent \"70%\"", game.Do("wait 60", "tree UIActivityResult(Clone)"));
            // The two-star win does not replace the saved three stars.
            Assert.Equal(3, game.Pref("70001"));
            Assert.Equal(1226, game.Pref("50001"));
            // 18 - 2 - 4 = 12.
            Assert.Equal(12, game.Pref("55001"));
        }
    }

    [Fact]
    public void RestartAfterTheEndDrawsANewMapAndReturnGoesToTheActivityWindow()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 10, "ActivityGuidance", 1, "55001", 20))
        {
            game.Do("click Start", "wait 1", "click BottomRight/BtnActivity", "wait 2", "click SelectLevel/FangYu", "wait 2", "click ItemGrid/DiafficultyItem1", "wait 3");
            game.PickThreeAndStart();
            string map = Map(game);
            Assert.InRange(int.Parse(map), 7001, 7020);
            // A restart from the pause window replays the map.
            Assert.Contains("UIGame", game.Do("click TopLeft/PauseGame", "wait 1", "click Center/Restart", "wait 3", "windows"));
            Assert.Equal(map, Map(game));
            game.PickThreeAndStart();
            game.Raise("EventTypes.EndGame");
            Assert.Equal("UIGame (WindowID_Game)", game.Do("wait 4", "click Restart", "wait 3", "windows").Trim());
            // A restart from the result window draws the map again.
            Assert.NotEqual(map, Map(game));
            Assert.InRange(int.Parse(Map(game)), 7001, 7020);
            game.PickThreeAndStart();
            game.Raise("EventTypes.EndGame");
            string back = game.Do("wait 4", "click BtnReturn", "wait 3", "windows", "tree SelectLevel");
            Assert.Contains("UIActivity (WindowID_Activity)", back);
            Assert.DoesNotContain("UIGame", back);
            // On return, FangYu is still the selected category.
            Assert.Contains("FangYu [TypeItem, UIBtnListener]\n    selectObj", back);
        }
    }
}
