/*
 * Runs a search-and-attack loop for a targeting tower. The search AI scans layer 10, and its
 * finish hands the found targets and search direction to the attack AI. The attack AI's finish
 * restarts the search directly.
 */
using UnityEngine;

//可瞄准目标的防御塔(分未来的炮塔和弓箭塔)
public class ViewTargetsDefens : ViewBlock {

	public ViewTargetsDefens() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid(GridItemType.Defense);
	}

	public void InitAI( DefenseAITargetsSearch _search , DefenseAITargetsAttack _attack)
	{
		_searchAI = _search;
		_AI = _attack;
		ModelCoreDefense temp = _myModel as ModelCoreDefense;
		(_searchAI as DefenseAITargetsSearch).Init( _creatNode, temp.AttackRange, temp.AttackInterval, 1 << 10 );
		(_AI as DefenseAITargetsAttack).Init( _creatNode, temp.Bullet, temp.AttackRange, temp.AttackInterval, temp.continueAttackInterval);
		_searchAI.AddFinishAction(SearchFinish);
		_AI.AddFinishAction(_searchAI.Active);
		_searchAI.Active ();
	}

	private void SearchFinish()
	{
		(_AI as DefenseAITargetsAttack).Active((_searchAI as DefenseAITargetsSearch).targets , (_searchAI as DefenseAITargetsSearch).searchDirection );
	}
}
