/*
 * Sets up a mortar tower. It uses state objects instead of AI components: MortarSearch and
 * MortarAttack are added and the machine starts in the search state.
 */
using UnityEngine;
using Core.MVC;

public class ViewMortarTower : ViewDefense
{
    public Transform attack_point;
    public override void Init(Model model)
    {
        base.Init(model);

        attack.Init((model as ModelDefense).Core);
        States.Add(StateEnum.State_Search, new MortarSearch());
        // attack_point's position is read once here, so moving that transform later does not
        // change the stored value.
        States.Add(StateEnum.State_Attack, new MortarAttack(attack_point.position));

        attach_StateMachine.SetCurrentState(GetState(StateEnum.State_Search));
    }
}
