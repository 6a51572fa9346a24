/*
 * These tests drive a booted game through GameRun commands and check the achievements window
 * against the saved prefs. The first test checks the flag on the Achievements button while a claim
 * is pending, one AchvItem row per achievement, and a claim that pays its reward and drops the
 * row. The second test seeds progress of several kinds so that only the unmet row lacks a claim
 * button.
 */
using Xunit;

public class AchievementsTests
{
    [Fact]
    public void AchievementsListTheirRowsAndAClaimPaysAndMarksTheRow()
    {
        // The save pairs set normal progress to 7 and "10010001level" to 2, which Achv2 then
        // counts as "2 / 2".
        using (GameRun game = new GameRun("AC_Small_Level", 7, "10010001level", 2))
        {
            Assert.Contains("flag", game.Do("click Start", "wait 1", "tree BottomRight/Achievements"));
            string rows = game.Do("click BottomRight/Achievements", "wait 1", "tree Grid");
            for (int id = 1; id <= 7; id++)
            {
                Assert.Contains("Achv" + id + " [AchvItem]", rows);
            }
            // A full count means the claim button is open.
            Assert.Contains("lblCount \"2 / 2\"", game.Do("tree Achv2"));
            game.Do("click Achv2/btnGet", "wait 1");
            Assert.Equal(1, game.Pref("Ach2"));
            // 50001 starts unset, so the claim's 200 is the whole balance.
            Assert.Equal(200, game.Pref("50001"));
            Assert.DoesNotContain("Achv2", game.Do("tree Grid"));
            // The flag disappears once Achv2 has been claimed.
            Assert.DoesNotContain("flag", game.Do("tree BottomRight/Achievements"));
        }
    }

    [Fact]
    public void EachConditionTypeOpensItsClaimOnlyWhenMet()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "10000", 1, "40000use", 1, "0", 3, "1", 3, "2", 3, "3", 1, "2000", 3, "2001", 3, "2002", 3, "2003", 1))
        {
            string rows = game.Do("click Start", "wait 1", "click BottomRight/Achievements", "wait 1", "tree Grid");
            // Splitting on "btnGet" gives one more piece than it has matches, so Length - 1 counts
            // the claim buttons: six of the seven rows.
            Assert.Equal(6, rows.Split("btnGet").Length - 1);
            // Achv2's condition is the one left unmet, so its row has no claim button.
            Assert.DoesNotContain("btnGet", game.Do("tree Achv2"));
            game.Do("click Achv1/btnGet", "click Achv6/btnGet", "wait 1");
            Assert.Equal(40, game.Pref("50000"));
            Assert.Equal(1, game.Pref("Ach6"));
        }
    }
}
