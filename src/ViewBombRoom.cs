/*
 * Sets up a bomb room. It initializes the bomb core, ceiling and two side walls from their models,
 * attaches the bomb search and attack AI, and registers BombCoreDestory as the bomb's action. When
 * the bomb action runs, the core and every part still alive take 10000 damage. A collapse-smoke
 * effect then plays at the room, and the screen shakes through whichever manager exists.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewBombRoom : ViewBombDefense
{
    public ViewCeiling ceiling;
    public ViewWall side_right;
    public ViewWall side_left;
    
    public override void Init(Model model)
    {
        base.Init(model);
        bomb.Init((model as ModelDefense).Core);
        // The ceiling uses the Ground model, side_right uses WallBottom and side_left uses
        // WallTop, and BombCoreDestory uses the same pairing.
        ceiling.Init((model as ModelDefense).Ground);
        side_right.Init((model as ModelDefense).WallBottom);
        side_left.Init((model as ModelDefense).WallTop);

        var ai_search = bomb.gameObject.Get<DefenseAIBombSearch>();
        var ai_boom = bomb.gameObject.Get<DefenseAIBombAttack>();
        bomb.InitAI(ai_search, ai_boom);
        bomb.SetBombAction(BombCoreDestory);
    }

    void BombCoreDestory()
    {
        (MyModel as ModelDefense).Core.GetAttack(10000);
        // A part is damaged only if its view still reports _isLive.
        if (ceiling._isLive)
        {
            (MyModel as ModelDefense).Ground.GetAttack(10000);
        }
        if (side_right._isLive)
        {
            (MyModel as ModelDefense).WallBottom.GetAttack(10000);
        }
        if (side_left._isLive)
        {
            (MyModel as ModelDefense).WallTop.GetAttack(10000);
        }

        GameObject collapse = AssetPrefabFactory.Instance.GetAsset("Building/Prefab/CollapseSmoke");
        collapse.transform.position = transform.position;
        // Turning the effect off and then on restarts it even if the pooled object was already
        // active.
        collapse.SetActive(false);
        collapse.SetActive(true);
        // The smoke is handed back to the factory with a delay of 1.0 under the same path it was
        // taken from.
        AssetPrefabFactory.Instance.ReclaimAsset("Building/Prefab/CollapseSmoke", collapse, 1.0f);
        // The battlefield manager takes priority, and the activity manager shakes only when no
        // battlefield instance exists.
        if (ManagerBattlefield.Instance)
        {
            ManagerBattlefield.Instance.EnableShake();

        }
        else if (ManagerActivity.Instance)
        {
            ManagerActivity.Instance.EnableShake();
        }
    }
}
