/*
 * Sets up a hailstone tower's defense core and joins its hailstone search and attack components to
 * that core.
 */
using UnityEngine;
using Core.MVC;

public class ViewHailstoneTower : ViewDefense
{
    public override void Init(Model model)
    {
        base.Init(model);

        attack.Init((model as ModelDefense).Core);

        var ai_search = attack.gameObject.Get<DefenseAIHailstoneSearch>();
        var ai_attack = attack.gameObject.Get<DefenseAIHailstoneAttack>();
        attack.InitAI(ai_search, ai_attack);
    }

}
