/*
 * Wires a mine. Both AIs start disabled, and a hit starts the search. The search finish passes the
 * found targets with direction 0 to the attack AI, and the attack finish stops the search and
 * calls the bomb callback. The hit override skips ViewBlock's flash and lifebar.
 */
using UnityEngine;

//地雷类防御塔
public class ViewBombBlock : ViewBlock {

	//爆炸回调
	private System.Action _bombAction;
	/// <summary>
	/// This field hides ViewBlock's _searchAI, which stays null, so ViewBlock.Update does not
	/// restart these AIs after a freeze.
	/// </summary>
	private DefenseAIBombSearch _searchAI;
	private DefenseAIBombAttack _attackAI;

	public ViewBombBlock() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid(GridItemType.Defense);
	}

	public void InitAI( DefenseAIBombSearch _search , DefenseAIBombAttack _attack)
	{
		_searchAI = _search;
		_attackAI = _attack;
		ModelCoreDefense temp = _myModel as ModelCoreDefense;
		_searchAI.Init( _creatNode, temp.AttackRange, temp.AttackInterval, 1 << 10 );
		_attackAI.Init( _creatNode, temp.Bullet, temp.AttackRange, temp.AttackInterval, temp.continueAttackInterval );
		_searchAI.AddFinishAction(SearchFinish);
		_attackAI.AddFinishAction(AttackFinish);
		_searchAI.Disabled();
		_attackAI.Disabled();
	}

	private void SearchFinish()
	{
		_attackAI.Active(_searchAI._targets , 0 );
	}

	public override void GetAttackHandle( object[] args )
	{
		if( _searchAI.enabled == false ) {
			_searchAI.Active();
		}
	}

	private void AttackFinish()
	{
		_searchAI.Disabled();
		if( _bombAction != null ) {
			_bombAction();
		}
	}

	public void SetBombAction( System.Action _action)
	{
		_bombAction = _action;
	}
}
