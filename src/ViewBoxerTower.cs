/*
 * Sets up a boxer tower's defense core and joins its boxer search and attack components to that
 * core.
 */
using UnityEngine;
using Core.MVC;

public class ViewBoxerTower : ViewDefense
{
    public override void Init(Model model)
    {
        base.Init(model);

        attack.Init((model as ModelDefense).Core);

        var ai_search = attack.gameObject.Get<DefenseAIBoxerSearch>();
        var ai_attack = attack.gameObject.Get<DefenseAIBoxerAttack>();
        attack.InitAI(ai_search, ai_attack);
    }
}
