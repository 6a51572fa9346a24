/*
 * Shows a slider lifebar for a block. Each GetAttack event reveals it and sets the value to blood
 * over the max HP read at Init: 45 of 60 gives 0.75. Update hides it 5 seconds after the last hit.
 */
using UnityEngine;
using Core.Asset;

//地块血条显示
public class ViewBlockLifebar : Core.MVC.View {

	private float _maxBlood;
	//lifebar需要保持活动的时间
	private float _keepLifebarTime;
	//lifebar上次被击中的时间
	private float _lastShowLifebarTime;
	private UISlider _lifeSlider;

	public ViewBlockLifebar() : base () {}

	public override void Init(Core.MVC.Model _model)
	{
		base.Init(_model);
		BindEventHandler();
		_maxBlood = (_model as ModelBlock).HP_DefensiveMax;
		_keepLifebarTime = 5.0f;
		_lifeSlider = this.gameObject.GetComponentInChildren<UISlider> ();
		_lifeSlider.value = 1;
		this.gameObject.SetActive(false);
	}

	private void Update()
	{
		if( ( Time.time - _lastShowLifebarTime ) > _keepLifebarTime ) {
			this.gameObject.SetActive(false);
		}
	}

	private void GetAttackHandle( object[] args )
	{
		this.gameObject.SetActive(true);
		_lastShowLifebarTime = Time.time;
		int blood = (int)args[0];
		// A destroyed block hides the bar at once rather than showing it empty.
		if( blood <= 0 ) {
			this.gameObject.SetActive(false);
			return ;
		}
		_lifeSlider.value =  blood / (float)_maxBlood;
	}

	//绑定事件
	private void BindEventHandler()
	{
		BindModel( (BlockEvents.GetAttack) , GetAttackHandle );
	}
}
