/*
 * Toggles music and sound in the settings window. One click sets each saved key to 0, and a second
 * click on music sets MusicSet back to 1.
 */
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsSwitchMusicAndSound()
    {
        using (GameRun game = new GameRun("AC_Small_Level", 7))
        {
            game.Do("click Start", "wait 1", "click BottomLeft/Set", "wait 1", "click BtnMusic", "click BtnSound", "wait 1");
            Assert.Equal(0, game.Pref("MusicSet"));
            Assert.Equal(0, game.Pref("SoundSet"));
            game.Do("click BtnMusic", "click Center/Close", "wait 1");
            Assert.Equal(1, game.Pref("MusicSet"));
            Assert.DoesNotContain("UISet", game.Do("windows"));
        }
    }
}
