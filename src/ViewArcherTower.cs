/*
 * Sets up an archer tower's defense core and joins its archer search and attack components to that
 * core.
 */
using UnityEngine;
using Core.MVC;

public class ViewArcherTower : ViewDefense
{
    public override void Init(Model model)
    {
        base.Init(model);

        attack.Init((model as ModelDefense).Core);

        var ai_search = attack.gameObject.Get<DefenseAIArcherSearch>();
        var ai_attack = attack.gameObject.Get<DefenseAIArcherAttack>();
        attack.InitAI(ai_search, ai_attack);
    }
}
