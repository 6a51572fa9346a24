using System.Text.RegularExpressions;
using Xunit;

/// <summary>Entering a battle: the level window, the battle scene, troop choice and start.</summary>
public class LevelTests
{
    [Fact]
    public void LevelOneEntersItsBattleAndStartTakesTheStamina()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 3, "55001", 20))
        {
            string levels = game.Do("click Start", "wait 1", "tree DragBackground");
            Assert.Equal(80, Regex.Matches(levels, @"Level\d+ \[UIItemLevel").Count);
            string battle = game.Do("click DragBackground/Level1", "wait 3", "windows", "tree ViewBattlefield");
            Assert.StartsWith("Movie: manhua1.mp4", battle);
            Assert.Contains("UIGame (WindowID_Game)", battle);
            // Map 1000: core room 10000, archer tower 20001, boss 10020001.
            Assert.Contains("ViewRoom(Clone) [ViewRoom]", battle);
            Assert.Contains("ArcherTower(Clone) [ViewArcherTower]", battle);
            Assert.Contains("ViewGeBulin(Clone)", battle);
            Assert.Contains("count \"2\"", game.Do("tree StartGame"));
            Assert.Contains("LevelBegin(1)", game.Do("click MilitoryList/Military1", "click StartGame", "wait 1"));
            Assert.Equal(19, game.Pref("55001"));
            // Playing: the start button gives way to the speed button, and a placed troop starts the timer.
            Assert.Contains("no active object", game.Do("tree StartGame"));
            Assert.Contains("SpeedUp", game.Do("tree TopLeft"));
            Assert.Contains("\"02:58\"", game.Do("tap 200 300", "wait 2", "tree GameTarget/Time"));
        }
    }

    [Fact]
    public void LockedLevelsAnswerWithTheirMessageOrLockWindow()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 20, "Difficult_Level", 5))
        {
            game.Do("click Start", "wait 1");
            Assert.Contains("本关尚未解锁", game.Do("click DragBackground/Level22", "wait 1", "tree PopUpRoot"));
            Assert.Contains("前一关尚未通关", game.Do("click Button1", "click DragBackground/Level30", "wait 1", "tree PopUpRoot"));
            // The newest level 21 (map 1020) wants unit 10010001 at level 2 and 3 stars.
            Assert.Contains("UILevelLock", game.Do("click Button1", "click DragBackground/Level21", "wait 1", "windows"));
            // Difficult levels follow their own progress.
            Assert.Contains("本关尚未解锁", game.Do("click UILevelLock(Clone)/Close", "wait 1", "click SelModeBtn", "wait 1", "click DragBackground/Level7", "wait 1", "tree PopUpRoot"));
        }
        using (GameRun game = new GameRun("AC_Small_Level", 2, "Difficult_Level", 5))
        {
            // A difficult level is open only once its normal level is passed.
            Assert.Contains("普通关第3关通过后才可继续", game.Do("click Start", "wait 1", "click SelModeBtn", "wait 1", "click DragBackground/Level4", "wait 1", "tree PopUpRoot"));
        }
    }

    [Fact]
    public void DifficultLevelsUseTheirMapsAndStartNeedsTroopsAndStamina()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 5, "Difficult_Level", 5, "55001", 3))
        {
            // Map 2003: three rooms, stamina 2 + 2.
            string battle = game.Do("click Start", "wait 1", "click SelModeBtn", "wait 1", "click DragBackground/Level4", "wait 3", "tree ViewBattlefield", "tree StartGame");
            Assert.Equal(3, Regex.Matches(battle, @"ViewRoom\(Clone\)").Count);
            Assert.Contains("count \"4\"", battle);
            // From the third level on two troops are needed; with one, Start does nothing.
            Assert.DoesNotContain("LevelBegin", game.Do("click MilitoryList/Military1", "click StartGame", "wait 1"));
            string exchange = game.Do("click MilitoryList/Military2", "click StartGame", "wait 1", "windows");
            Assert.Contains("UIExchangeStamina", exchange);
            Assert.Equal(3, game.Pref("55001"));
            Assert.Contains("StartGame", game.Do("tree BottomRight"));
        }
    }
}
