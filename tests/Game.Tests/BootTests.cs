/*
 * These tests boot the game with no saved prefs and check the boot log and the window stack. Main
 * menu buttons open the level window and the About and service popups, and their close buttons
 * shut them. Back returns to the main menu, and an unrecognised command is reported.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void BootLoadsTheTablesAndEndsOnTheMainMenu()
    {
        using (GameRun game = new GameRun())
        {
            // game.Boot holds the log written while booting.
            Assert.Contains("DataManager: loaded TemplateCastleMap", game.Boot);
            Assert.Contains("Device: InitSdk()", game.Boot);
            Assert.Equal("UIMainMenu (WindowID_MainMenu)", game.Do("windows").Trim());
        }
    }

    [Fact]
    public void MainMenuOpensLevelWindowPopupsAndBackQuits()
    {
        using (GameRun game = new GameRun())
        {
            string windows = game.Do("click Start", "wait 1", "windows");
            Assert.Contains("UILevelWindow", windows);
            Assert.Contains("UITopbar", windows);
            // From the level window, back returns to the main menu.
            Assert.Contains("UIMainMenu", game.Do("back", "wait 1", "windows"));
            Assert.Contains("UIAbout", game.Do("click About", "wait 1", "windows"));
            Assert.DoesNotContain("UIAbout", game.Do("click Close", "wait 2", "windows"));
            Assert.Contains("UIService", game.Do("click kefu", "wait 1", "windows"));
            Assert.DoesNotContain("UIService", game.Do("click Center/Close", "wait 2", "windows"));
            game.Do("back");
            // GameRun answers a command it does not recognise with "unknown command".
            Assert.Contains("unknown command", game.Do("nothing"));
        }
    }
}
