/*
 * Holds a unit's combat stats, loaded by Init from the TemplateMilitary row for the unit id and
 * its saved level. It turns damage, healing, knockback, slowdown, stops and attack buffs into
 * Refresh events for the view. A temporary attack bonus is added on top of base attack in Atk and
 * MaxAtk and is cleared by a timer.
 */
using UnityEngine;
using Core.MVC;
using System.Collections;
using System.Collections.Generic;

//发射物的共通属性
public class ModelUnit : Model {

	//出生城堡
	public Vector3 initPosition;

	public ModelBullet modelBullet;

	// Attack animation index and attack type; no table column sets them, so both stay 0.
	public int atnIndex;
	public int attackType;

	private float _speed;
	private float _attackSpeed;
	private float _attackRange;
	private bool _isLife;
	private int _maxBlood;
	private int _blood;
	private int _atk;
	private int _maxAtk;
	private int _defense;
	private string _name;
	private string _prefabName;
	private int _plusAttack = 0;
	private bool _isPlusInCd = false;

	//初始化参数
	public void Init( string _unitId , Vector3 _initPosition )
	{
		initPosition = _initPosition;
		_plusAttack = 0;
		_isPlusInCd = false;
		// The level is read from PlayerPrefs under the id plus "level" and defaults to 1; the id
		// must parse as an int for the template lookup.
		int level = PlayerPrefs.GetInt (_unitId + "level" , 1);
		TemplateMilitary temp = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary> (int.Parse (_unitId) , level);

		_prefabName = _unitId;
		_name = temp._modelNamel;
		_atk = temp.Attack;
		_maxAtk = temp._maxAtkYL;
		_attackRange = temp._atkRange;
		_isLife = true;
		_blood = _maxBlood = temp._maxHp;
		_speed = temp._speed;
		_attackSpeed = temp._atkCD;
		_defense = temp.Defense;

		string attribute = temp._attribute;
		// A bullet model is built only when the attribute is not "0"; otherwise modelBullet keeps
		// whatever it held before.
		if( attribute != "0") {
			modelBullet = new ModelBullet ();
			modelBullet.Init (attribute);
		}

	}


	public string PrefabPath 
	{
		get{ return "Military/Prefab/" + _name; }
	}

	//受到攻击
	public void GetAttack(int _atk)
	{
		if(!_isLife)
		{return;}
		// The parameter hides the field. Defense is subtracted, but the damage never drops below
		// 1: for example, attack 10 against defense 12 deals 1.
		_atk -= _defense;
		if( _atk < 1 ) {
			_atk = 1;
		}
		_blood -= _atk;
		// On death, Die is raised with the damage dealt before the usual GetAttack event, which
		// then reports zero blood.
		if(_blood <= 0)
		{
			_blood = 0;
			_isLife = false;
			Refresh(UnitEvents.Die , new object[]{_atk});
		}
		Refresh(UnitEvents.GetAttack , new object[]{_blood , _maxBlood});
	}

	public void Repel( float _distance, int forward)
	{
		Refresh (UnitEvents.Repel , new object[]{_distance , forward});
	}

	public void SubAttackSpeed( int _percent , float _time )
	{
		Refresh (UnitEvents.SubAttackSpeed , new object[]{_percent , _time});
	}

	//停止行走
	public void StopMove(float _time)
	{
		Refresh (UnitEvents.StopMove , new object[]{_time});
	}

	public void AddAttack( int _percent , float _time )
	{
		// Only one buff runs at a time. The bonus is a truncated share of base attack: 25 percent
		// of 37 gives 9. SubAttack clears it after _time.
		if (_isPlusInCd) {
			return;
		}
		_isPlusInCd = true;
		float percent = _percent / 100.0f;
		_plusAttack = (int)(_atk * percent);
		ToolSingleton<ManagerTimer>.Instance.addTimeCallBack (_time, SubAttack, null);
		Refresh (UnitEvents.AddAttack , new object[]{_isPlusInCd});
	}

	//加血
	public void AddBlood(int _hp)
	{
		// The event fires only if blood was below max before healing; the new total is clamped to
		// max.
		bool flag = ( _blood != _maxBlood);
		_blood += _hp;
		if(_blood > _maxBlood)
		{
			_blood = _maxBlood;

		}
		if(flag){
			Refresh(UnitEvents.GetAttack , new object[]{_blood , _maxBlood});
		}
	}


	public IEnumerator SubAttack(object[] _timer)
	{
		_isPlusInCd = false;
		_plusAttack = 0;
		Refresh (UnitEvents.AddAttack , new object[]{_isPlusInCd});
		yield break;
	}


	//attribute
	public string Name
	{
		get { return _prefabName ; }
	}

	public float Speed{
		get { return _speed; }
	}

	public float AttackSpeed
	{
		get{return _attackSpeed;}
	}

	public float AttackRange
	{
		get{return _attackRange;}
	}

	public bool IsLife
	{
		get{return _isLife;}
	}

	public int MaxBlood
	{
		get{return _maxBlood;}
	}

	public int HardBlood
	{
		get{return _blood;}
	}

	public int Atk
	{
		get{return _atk + _plusAttack;}
	}

	public int MaxAtk
	{
		get{return _maxAtk + _plusAttack;}
	}

	public int Defense
	{
		get{return _defense;}
	}
}
