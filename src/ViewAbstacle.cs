/*
 * Sets up an obstacle's defense core from its model, with no AI attached.
 */
using UnityEngine;

public class ViewAbstacle : ViewDefense 
{
    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);

        attack.Init((model as ModelDefense).Core);
    }
}
