/*
 * Registers the artillery block in the grid as a defense. InitAI gives the attack AI the model's
 * bullet, range and intervals and starts it at once, with no search step.
 */
using UnityEngine;

//炮塔防御塔
public class ViewArtilleryDefense : ViewBlock  {

	public ViewArtilleryDefense() : base () {}

	public override void Init( Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid(GridItemType.Defense);
		if (_anim) {
			_anim.SetBool ("idle", true);
		}
	}

	public void InitAI( DefenseAITargetsAttack _attackAI)
	{
		_AI = _attackAI;
		ModelCoreDefense temp = _myModel as ModelCoreDefense;
		(_AI as DefenseAITargetsAttack).Init( _creatNode, temp.Bullet, temp.AttackRange, temp.AttackInterval, temp.continueAttackInterval);
		_AI.Active();
		if (_anim) {
			_anim.SetBool ("attack", true);
		}
	}
}
