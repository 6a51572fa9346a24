/*
 * Builds the castle's views from a ModelCastle. For each room, defense and garrison unit it gets a
 * prefab instance from AssetPrefabFactory, parents it here and calls Init on its view component
 * with that model; after that it asks the grid model to refresh its monitored cells.
 * ShowNonemptyGridAround places indicator prefabs at the positions the grid reports and blocks
 * repeat calls until HideNonemptyGridAround clears the flag maxTime seconds later.
 */
using UnityEngine;
using Core.Asset;
using Core.MVC;
using System.Collections.Generic;

public class ViewCastle : View
{
    private bool alreadyShowGridAround;
    public override void Init(Model model)
    {
        base.Init(model);

        alreadyShowGridAround = false;

        // 构造房间视图
        ToolExtensionMethod.ApplyAllItem((model as ModelCastle).rooms, delegate(ModelRoom model_room)
        {
            // Each room prefab must carry a ViewRoom. Otherwise GetComponent returns null and the
            // Init call throws.
            GameObject obj_room = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(model_room.BuildingPrefabName);
            obj_room.transform.parent = transform;
            ViewRoom vRoom = obj_room.GetComponent<ViewRoom>();
            vRoom.Init(model_room);
        });
        // 构造建筑物视图
        ToolExtensionMethod.ApplyAllItem((model as ModelCastle).defenses, delegate(ModelDefense model_build)
        {
            GameObject obj_build = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(model_build.BuildingPrefabName);
            obj_build.transform.parent = transform;
            ViewBuilding vBuilding = obj_build.GetComponent<ViewBuilding>();
            vBuilding.Init(model_build);
        });
        // 构造城堡守军
        ToolExtensionMethod.ApplyAllItem((model as ModelCastle).militarys, delegate(ModelUnit model_guard)
        {
            // Garrison units are created from PrefabPath, while rooms and defenses use
            // BuildingPrefabName.
            GameObject obj_guard = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(model_guard.PrefabPath);
            obj_guard.transform.parent = transform;
            ViewUnit vGuard = obj_guard.GetComponent<ViewUnit>();
            vGuard.Init(model_guard);
        });

        // 刷新城堡不能放置炸弹的格子信息
        ModelBattlefield.Instance.modelGrid.UpdateMonitorGrid();
    }

    /// <summary> 显示格子范围内周围无空格子
    ///   
    /// </summary>
    /// <param name="maxTime">Max time.</param>

    public void ShowNonemptyGridAround(float maxTime)
    {
        // While one set of indicators is showing, further calls are ignored, so indicators never
        // pile up.
        if (alreadyShowGridAround)
            return;
        ToolExtensionMethod.ApplyAllItem(ModelBattlefield.Instance.modelGrid.GetIsNonemptyGridAroundAll(), delegate(System.Collections.Generic.KeyValuePair<int, Vector3> kvPair)
        {

            GameObject indicator = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("Indicator/Prefab/NonemptyGridAround");
            indicator.transform.parent = transform;
            indicator.transform.position = kvPair.Value;

            // Passing maxTime as the last argument hands each indicator back to the factory with
            // the same delay that resets the flag below.
            ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("Indicator/Prefab/NonemptyGridAround", indicator, maxTime);
        });
        alreadyShowGridAround = true;
        // With a maxTime of 3, any call within those 3 seconds returns early; once the flag
        // clears, the next call shows a fresh set.
        Invoke("HideNonemptyGridAround", maxTime);
    }

    void HideNonemptyGridAround()
    {
        alreadyShowGridAround = false;
        // Cancelling also removes any other pending hide call on this component.
        CancelInvoke("HideNonemptyGridAround");
    }
}
