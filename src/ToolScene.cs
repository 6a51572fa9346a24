using System.Collections;
using Core.Managers;
using Core.MVC;
using UnityEngine;

public static class ToolScene
{
    /// <summary>
    /// Loads the scene in the background and raises ChangeSceneFinish with the same arguments once it is in.
    /// </summary>
    public static void LoadNewSceneAnsy(SceneNames scene, string arg)
    {
        CoroutineManager.StartCoroutine(Load(scene, arg));
    }

    private static IEnumerator Load(SceneNames scene, string arg)
    {
        yield return Application.LoadLevelAsync(scene.ToString());
        NotifyManager.RaiseEvent(EventTypes.ChangeSceneFinish, scene, arg);
    }
}
