/*
 * Sets up an artillery tower whose artillery view gets only an attack AI. It derives from
 * ViewBuilding rather than ViewDefense, so ViewDefense's state-machine Update does not apply.
 */
using Core.MVC;
using UnityEngine;

public class ViewArtilleryTower : ViewBuilding
{
    public ViewArtilleryDefense artillery;

    public override void Init(Model model)
    {
        base.Init(model);

        artillery.Init((model as ModelDefense).Core);

        var ai_attack = artillery.gameObject.GetComponent<DefenseAIArtilleryAttack>();
        artillery.InitAI(ai_attack);
    }

}
