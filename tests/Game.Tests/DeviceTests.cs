/*
 * Drives menu clicks and two battles through GameRun, checking that the movie and the device calls
 * MoreGame, LevelBegin, LevelFail, LevelWin and RewardVirtual appear in the printed output.
 */
using Xunit;

public class DeviceTests
{
    [Fact]
    public void MenuMovieAndBattleStartWinAndLossReachTheDevice()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7, "55001", 50))
        {
            string[] battle = { "click DragBackground/Level3", "wait 3", "click Military1", "click Military2", "wait 1", "click BottomRight/StartGame", "wait 1" };
            string[] quit = { "click TopLeft/PauseGame", "wait 1", "click Center/Return", "wait 2" };
            Assert.Contains("Device: MoreGame()", game.Do("click MoreGame"));
            Assert.Contains("Movie: manhua1.mp4", game.Do("click Start", "wait 1", "click DragBackground/Level1", "wait 3"));
            game.Do(quit);
            Assert.Contains("Device: LevelBegin(3)", game.Do(battle));
            // Quitting from the pause menu mid-battle reports a failure for level 3.
            Assert.Contains("Device: LevelFail(3, 战斗中退出)", game.Do(quit));

            game.Do(battle);
            game.Do("tap 480 400", "tap 520 400");   // two troops break the castle
            // Sixty seconds lets the troops end the battle, so the win and the reward both print
            // here.
            string won = game.Do("wait 60");
            Assert.Contains("Device: LevelWin(3)", won);
            Assert.Contains("Device: RewardVirtual(5, 关卡奖励)", won);
        }
    }
}
