/*
 * Starts either a normal level or an activity. Each path initialises the battlefield model from a
 * level path, sets up the matching controller group, and then raises ChangeSceneBegin with the
 * target scene.
 */
using Core.MVC;
using UnityEngine;

public class CtrEnterLevel : Controller
{
    public override void RegistEventHandle()
    {
        base.AddEventHandler(EventTypes.EnterLevel, EnterLevelHandler);
        base.AddEventHandler(EventTypes.EnterActivity, EnterActivityHandler);
    }

    private void EnterLevelHandler(object[] param)
    {
        string levelPath = param[0].ToString();
        // Only level path "1000" plays the full-screen movie before the model is set up, and any
        // input cancels it.
        switch (levelPath)
        {
            case "1000":
                {
                    Handheld.PlayFullScreenMovie("manhua1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
                }
                break;
        }

        ModelBattlefield.Instance.Init(levelPath);
        ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);
        this.RaiseEvent(EventTypes.ChangeSceneBegin, new object[] { SceneNames.SceneBattlefield, string.Empty });
    }

    public void EnterActivityHandler(object[] param)
    {
        string levelPath = param[0].ToString();

        // param[1] and param[2] must be boxed ints, since the unboxing casts throw otherwise.
        int curActivityID = (int)param[1];

        int totalActivityCount = (int)param[2];

        ModelBattlefield.Instance.Init(levelPath);
        ManagerController.Instance.InitCTR((int)ManagerController.CtrIndex.CtrIndex_Activity);

        // The scene argument joins both counts with '|', so activity 2 of 5 is sent as "2|5".
        this.RaiseEvent(EventTypes.ChangeSceneBegin, new object[] { SceneNames.SceneActivity, curActivityID.ToString() + "|" + totalActivityCount.ToString() });
    }

}
