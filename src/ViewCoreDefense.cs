/*
 * Runs a search-then-attack loop for a defense block. InitAI starts the search AI on layer 10 and
 * holds the attack AI disabled. A search finish hands the found target to the attack AI, and an
 * attack finish restarts the search; the animation switches between attack and idle along the way.
 */
using UnityEngine;

public class ViewCoreDefense : ViewBlock {

	public ViewCoreDefense() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid(GridItemType.Defense);
	}

	//初始化ai
	public void InitAI( DefenseAISearch _search , DefenseAIAttack _attack)
	{
		_searchAI = _search;
		_AI = _attack;
		ModelCoreDefense temp = _myModel as ModelCoreDefense;
		(_searchAI as DefenseAISearch).Init( _creatNode, temp.AttackRange, temp.AttackInterval, 1 << 10 );
		(_AI as DefenseAIAttack).Init( _creatNode, temp.Bullet, temp.AttackRange, temp.AttackInterval);
		_searchAI.AddFinishAction(SearchFinish);
		_AI.AddFinishAction(AttackFinish);
		_searchAI.Active ();
		_AI.Disabled ();
		if (_anim) {
			_anim.SetBool ("idle", true);
		}
	}

	private void SearchFinish()
	{
		(_AI as DefenseAIAttack).Active((_searchAI as DefenseAISearch).target );
		if (_anim) {
			_anim.SetBool ("attack", true);
		}
	}

	private void AttackFinish()
	{
		_searchAI.Active();
		if (_anim) {
			_anim.SetBool ("idle", true);
		}
	}

	//被摧毁的回调设置
	public void SetDestoryAction( System.Action _destoryAction )
	{
		// The callback runs after BeDestoryHandle has removed the block.
		this._destoryAction = _destoryAction;
	}
}
