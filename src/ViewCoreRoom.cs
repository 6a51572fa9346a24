/*
 * Registers the castle core and plays its particle system on each hit before the usual flash and
 * lifebar.
 */
using UnityEngine;

//核心塔
public class ViewCoreRoom : ViewBlock {

	public ParticleSystem _PS;

	public ViewCoreRoom() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		RegistToGrid(GridItemType.CastleCore);
		// base.GetAttackHandle is bound non-virtually, so this binding skips the particle
		// override.
		BindModel( (BlockEvents.GetAttack) , base.GetAttackHandle );
	}

	public void SetDestoryAction( System.Action _action )
	{
		_destoryAction = _action;
	}

	public override void GetAttackHandle( object[] args )
	{
		if (_PS != null) {
			_PS.Play ();
		}
		base.GetAttackHandle( args );
	}
}
