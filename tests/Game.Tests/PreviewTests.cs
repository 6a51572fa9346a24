/*
 * Raises the scene-change event for ScenePreview and the flee-finish event directly, then follows
 * the window list from UIPreview through UIPreviewEnd to the level window.
 */
using System.Reflection;
using Xunit;

public class PreviewTests
{
    [Fact]
    public void PreviewTalksThenFleesToTheLevelWindow()
    {
        using (GameRun game = new GameRun())
        {
            game.Raise("EventTypes.ChangeSceneBegin", "ScenePreview", "");
            Assert.Contains("UIPreview (", game.Do("wait 3", "windows"));
            // The talk sent the camera left; its arrival set the step CtrGamePreview chooses.
            object preview = game.Type("PreviewManager").GetMethod("GetInstance").Invoke(null, null);
            // _targetStep is private, so reflection with NonPublic | Instance reads it, and
            // renaming the field breaks the test.
            FieldInfo step = preview.GetType().GetField("_targetStep", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal("MOVE_TO_LEFT", step.GetValue(preview).ToString());

            game.Raise("EventTypes.UnitFleeFinish");
            Assert.Contains("UIPreviewEnd", game.Do("windows"));
            Assert.Contains("UILevelWindow", game.Do("wait 3", "windows"));
        }
    }
}
