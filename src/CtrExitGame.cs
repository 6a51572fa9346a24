/*
 * Handles leaving a battle. ExitGame tears down the battlefield model, its controllers and pooled
 * prefabs, then returns to the pre-battle scene. ReturnMap does the same teardown, may first
 * report a level failure, and then goes back to the level scene. The Activity or Level tag it
 * sends depends on which manager instance still exists.
 */
using Core.MVC;
using Core.CSV;
using UnityEngine;
using Core.Asset;

public class CtrExitGame : Controller
{
    public override void RegistEventHandle()
    {
        base.AddEventHandler(EventTypes.ExitGame, this.ExitGameHandle);
        base.AddEventHandler(EventTypes.ReturnMap, this.ReturnMapHandle);
    }

    private void ExitGameHandle(object[] param)
    {
        ModelBattlefield.Instance.DestorySelf();
        ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);
        ToolSingleton<AssetPrefabFactory>.Instance.Clean();

        base.RaiseEvent(EventTypes.ChangeSceneBegin, new object[] { SceneNames.SceneBattlePre, string.Empty });
    }


    private void ReturnMapHandle(object[] param)
    {
        // param[0] must be a boxed int. Only 1 reports the failure, using CurrentLevel + 1, so
        // CurrentLevel 3 is reported as "4".
        if ((int)param[0] == 1)
        {
            CallDeviceAPI.GetInStance().LevelFail((ToolSingleton<LevelManager>.Instance.CurrentLevel + 1).ToString(), "战斗中退出");
        }

        ModelBattlefield.Instance.DestorySelf();
        ToolSingleton<AssetPrefabFactory>.Instance.Clean();

        // Activity is checked first, so it wins if both managers exist. If neither exists, no
        // controller group is released and no scene change is raised.
        if (ManagerActivity.Instance)
        {
            ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Activity);

            base.RaiseEvent(EventTypes.ChangeSceneBegin, new object[] { SceneNames.SceneLevel, "Activity" });

        }
        else if (ManagerBattlefield.Instance)
        {
            ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);

            base.RaiseEvent(EventTypes.ChangeSceneBegin, new object[] { SceneNames.SceneLevel, "Level" });

        }



    }



}
