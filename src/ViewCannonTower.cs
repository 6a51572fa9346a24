/*
 * Sets up a cannon tower. It initializes the core, ceiling and side walls, attaches the cannon
 * search and attack AI, and registers CoreDestoryAction. That action collapses each side wall
 * whose grid tile exists and is empty.
 */
using Core.MVC;
using Core.Asset;

public class ViewCannonTower : ViewDefense
{
    public ViewCeiling ceiling;
    public ViewWall side_right;
    public ViewWall side_left;
    
    public override void Init(Model model)
    {
        base.Init(model);
        attack.Init((model as ModelDefense).Core);
        // The destroy action is registered right after the core is set up, before the walls are
        // initialized.
        attack.SetDestoryAction(CoreDestoryAction);
        ceiling.Init((model as ModelDefense).Ground);
        side_right.Init((model as ModelDefense).WallBottom);
        side_left.Init((model as ModelDefense).WallTop);

        var ai_search = attack.gameObject.Get<DefenseAICannonSearch>();
        var ai_attack = attack.gameObject.Get<DefenseAICannonAttack>();
        attack.InitAI(ai_search, ai_attack);
    }

    public void CoreDestoryAction()
    {
        // The tile is looked up at the wall's own position, and a null result, meaning no tile
        // there, leaves the wall standing.
        SingleGridInfo m_Tile = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(side_right.transform.position);
        if (m_Tile != null && m_Tile.IsEmpty())
        {
            (side_right.MyModel as ModelBlock).Collapse();
        }
        m_Tile = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(side_left.transform.position);
        if (m_Tile != null && m_Tile.IsEmpty())
        {
            (side_left.MyModel as ModelBlock).Collapse();
        }
    }
    
}
