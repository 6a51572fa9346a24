/*
 * Controller for scene changes. The begin event starts an asynchronous load of the scene named in
 * args[0] and tells UIManager a change has begun. The finish event passes the scene and args[1] to
 * UIManager. args[0] is parsed by name with Enum.Parse, so it must match a SceneNames member or
 * the handler throws.
 */
using Core.MVC;
using System;
using UnityEngine;

// 场景切换Controller
public class CtrScreenChange : Controller
{
    public CtrScreenChange() : base()
    {
    }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.ChangeSceneBegin, SceneChangeBeginHandle);
        AddEventHandler(EventTypes.ChangeSceneFinish, ChangeSceneFinishHandle);
    }

    private void SceneChangeBeginHandle(object[] args)
    {
        SceneNames targetScene = (SceneNames)Enum.Parse(typeof(SceneNames), args[0].ToString());

        // args[1] must be a string. It goes to the loader along with the target scene.
        ToolScene.LoadNewSceneAnsy(targetScene, (string)args[1]);
        UIManager.GetInstance().SceneChangeBegin();
    }

    private void ChangeSceneFinishHandle(object[] args)
    {
        SceneNames targetScene = (SceneNames)Enum.Parse(typeof(SceneNames), args[0].ToString());
        UIManager.GetInstance().SceneChangeFinish(targetScene, (string)args[1]);
    }
}
