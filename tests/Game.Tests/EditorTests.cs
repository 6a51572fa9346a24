using System;
using System.IO;
using Xunit;

public class EditorTests
{
    /// <summary>Selects the building at a world point and drags it dx cells right, as the editor's input did.</summary>
    private static void Drag(GameRun game, float x, float y, float dx)
    {
        Type vector = game.Type("UnityEngine.Vector3");
        game.Raise("EditorEvents.EditSelectBuiding", Activator.CreateInstance(vector, x, y, 0f));
        game.Raise("EditorEvents.EditDragBuiding", Activator.CreateInstance(vector, dx, 0f, 0f), null);
        game.Raise("EditorEvents.EditDragEnd");
    }

    /// <summary>Opens the editor scene on the castle of map 1000.</summary>
    private static void OpenCastle(GameRun game)
    {
        game.Raise("EventTypes.ChangeSceneBegin", "SceneCastleEdit", "");
        game.Do("wait 1");
        game.Raise("EventTypes.LoadCastle", 1000);
    }

    [Fact]
    public void EditorBuildsAMapsCastleMovesABuildingAndSavesOnlyValidPlacements()
    {
        using (GameRun game = new GameRun())
        {
            OpenCastle(game);
            string castle = game.Do("tree ViewEidtCastle");
            Assert.Contains("EditRoom10000(Clone)", castle);
            Assert.Contains("EditRoom20001(Clone)", castle);
            Assert.Contains("EditRoom10020001(Clone)", castle);

            game.Raise("EditorEvents.ClickBuildingIcon", "20002");   // first free spot: on the core, at (0, 3)
            Drag(game, 27.5f, 3.5f, 2f);                             // to (2, 3), still on the core
            game.Raise("EditorEvents.EditSave");
            Assert.Contains("Result \"数据已保存\"", game.Do("tree Result"));
            string file = Path.Combine(game.SaveDir, "TemplateCastleMap.csv");
            Assert.Contains(",10000;20001;10020001;20002,0;4;8;2,0;0;0;3,", File.ReadAllText(file));

            Drag(game, 29.5f, 3.5f, 2f);                             // to (4, 3): nothing under it
            game.Do("wait 4");
            game.Raise("EditorEvents.EditSave");
            Assert.Contains("Result \"建筑摆放不合理，无法保存数据\"", game.Do("tree Result"));
            Assert.Contains(";8;2,0;0;0;3,", File.ReadAllText(file));    // the refused save wrote nothing
        }
    }

    [Fact]
    public void EditorSavesACastleClearedOfRoomsAndPutsNoNewRoomOnADefence()
    {
        using (GameRun game = new GameRun())
        {
            OpenCastle(game);
            game.Raise("EditorEvents.EditClear");
            game.Raise("EditorEvents.EditSave");
            string file = Path.Combine(game.SaveDir, "TemplateCastleMap.csv");
            Assert.Contains(",0,,,,1,3;50001;50,", File.ReadAllText(file));    // MapHp 0, no rooms, coreId 1
            game.Raise("EventTypes.LoadCastle", 1000);    // the emptied castle opens again

            foreach (string room in new[] { "10020001", "10020001", "20001", "20002" })
            {
                game.Raise("EditorEvents.ClickBuildingIcon", room);   // goblins at (0, 0) and (0, 1), the tower at (1, 0)
            }
            game.Raise("EditorEvents.EditSave");
            Assert.Contains(",10020001;10020001;20001;20002,0;0;1;3,0;1;0;0,", File.ReadAllText(file));    // the cannon beside, not half on the tower
        }
    }

    [Fact]
    public void EditorTintLeavesEachPartOfARoomItsOwnTexture()
    {
        using (GameRun game = new GameRun())
        {
            OpenCastle(game);
            dynamic core = game.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "ViewEidtCastle/EditRoom10000(Clone)" });
            dynamic[] renderers = new dynamic[2], textures = new dynamic[2];
            for (int i = 0; i < 2; i++)
            {
                dynamic part = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "Part" + i);
                part.transform.parent = core.transform;
                renderers[i] = part.AddComponent(game.Type("UnityEngine.MeshRenderer"));
                renderers[i].sharedMaterial.mainTexture = textures[i] = Activator.CreateInstance(game.Type("UnityEngine.Texture2D"));
            }
            Drag(game, 27.5f, 0.5f, 2f);    // the core is tinted as it moves and again as the drag ends
            Assert.Same(textures[0], renderers[0].sharedMaterial.mainTexture);
            Assert.Same(textures[1], renderers[1].sharedMaterial.mainTexture);
        }
    }
}
