/*
 * Applies castle magic props at a point. MagicAttackHandle, bound to EventTypes.MagicAttack,
 * splits the prop's closeEffect string on ';', and the first field picks one of three effects.
 * Types 1 and 2 start a timed indicator coroutine and hand a heal or attack-boost callback to
 * ManagerTimer, while type 3 runs one damage pass over units and the nearest block. Each callback
 * receives its arguments as an object array and finds targets with a physics sphere filtered by
 * layer.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core.Asset;
using Core.MVC;
using Core.Managers;


public class CtrMagicAttack : Controller
{
    public CtrMagicAttack()
    {
    }

    /// <summary>
    /// objs[0] is the boxed center and objs[1] is the ModelMagic. int.Parse throws FormatException
    /// on non-numeric fields, and types 1 and 3 also need a second field. Any other type does
    /// nothing.
    /// </summary>
    void MagicAttackHandle(object[] objs)
    {
        Vector3 _center = (Vector3)objs[0];
        ModelMagic _model = (ModelMagic)objs[1];

        string[] _paramteters = _model.CastleProp.closeEffect.Split(';');

        int _type = int.Parse(_paramteters[0]);

        if (_type == 1)
        {
            // The indicator stays for showTime × value seconds, so showTime 2 and value 3 keep it
            // for 6 seconds.
            CoroutineManager.StartCoroutine(StartEffect(_center, _model.attack_range, _model.CastleProp.showTime * _model.CastleProp.value, "Indicator/Prefab/PropEffect"));
            // BloodReturn reads indices 1 to 3 as center, radius and heal amount, which matches
            // the order of the arguments that follow value here.
            ToolSingleton<ManagerTimer>.Instance.addCountTimeCallBack(_model.CastleProp.showTime, BloodReturn, _model.CastleProp.value, _center, _model.attack_range, int.Parse(_paramteters[1]));
        }
        else if (_type == 2)
        {
            CoroutineManager.StartCoroutine(StartEffect(_center, _model.attack_range, _model.CastleProp.showTime * _model.CastleProp.value, "Indicator/Prefab/PropEffect2"));
            ToolSingleton<ManagerTimer>.Instance.addCountTimeCallBack(_model.CastleProp.showTime, AddAttack, _model.CastleProp.value, _center, _model);
        }
        else if (_type == 3)
        {
            CoroutineManager.StartCoroutine(AttackBuilding(_center, _model.CastleProp.buildingDamage, int.Parse(_paramteters[1])));
        }
    }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.MagicAttack, MagicAttackHandle);
    }

    private IEnumerator AttackBuilding(Vector3 _center, int radius, int _dmg)
    {
        ModelGrid _model = ModelBattlefield.Instance.modelGrid;
        List<SingleGridInfo> _list = new List<SingleGridInfo>();
        _list = _model.GetNonemptyGridAround(_center, radius);

        // Every ModelUnit on layer 11 inside the sphere takes _dmg, and colliders whose View model
        // is not a ModelUnit are skipped. For defense units, the game window's HP bar is refreshed
        // with that unit's HardBlood and MaxBlood.
        Collider[] _units = Physics.OverlapSphere(_center, radius, 1 << 11);
        foreach (Collider item in _units)
        {
            ModelUnit _unit = item.gameObject.GetComponent<View>().MyModel as ModelUnit;
            if (_unit == null)
                continue;
            ModelBattlefield.Instance.modelMilitary.UnitGetAttack(_unit, _dmg);

            if (ConstantFun.IsDefenseMilitary(int.Parse(_unit.Name)))
            {
                UIGame _ui_game = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                _ui_game.UpdateHPBar(_unit.HardBlood, _unit.MaxBlood);
            }
        }

        // Only one block is hit: the collider closest to the center among those matching mask
        // 507904, with its ViewBlock found on the parent. The Length check is needed because
        // Aggregate without a seed throws on an empty array. When distances are equal, the earlier
        // collider is kept.
        Collider[] _colliders = Physics.OverlapSphere(_center, radius, 507904);
        if (_colliders.Length != 0)
        {
            Collider _nearest = _colliders.Aggregate((Collider a, Collider b) => Vector3.Distance(b.transform.position, _center) < Vector3.Distance(a.transform.position, _center) ? b : a);
            GameObject _building = _nearest.gameObject.transform.parent.gameObject;
            ViewBlock _view = _building.GetComponent<ViewBlock>();
            ((ModelBlock)_view.MyModel).GetAttack(_dmg);
        }
        yield break;
    }

    private IEnumerator StartEffect(Vector3 _center, int radius, float last_time, string effect)
    {
        GameObject _game_object = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("UserInterface/Prefab/Countdown");
        ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("UserInterface/Prefab/Countdown", _game_object, UIManager.GetInstance().game_window_layer1);

        _game_object = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset("UserInterface/Prefab/Countdown");
        _game_object.GetComponent<ToolCountdown>().Init(_center, last_time);
        _game_object.transform.parent = UIManager.GetInstance().game_window_layer1;

        GameObject _effect = ToolSingleton<AssetPrefabFactory>.Instance.GetAsset(effect);
        _effect.transform.position = _center;
        // The scale is the diameter, so radius 3 gives a 6 by 6 footprint.
        _effect.transform.localScale = new Vector3(2 * radius, 2 * radius, 1f);

        yield return new WaitForSeconds(last_time);

        // Unity's bool conversion is false for destroyed objects, so only live instances are
        // returned to the pool.
        if (_effect)
        {
            ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset(effect, _effect);
        }
        if (_game_object)
        {
            ToolSingleton<AssetPrefabFactory>.Instance.ReclaimAsset("UserInterface/Prefab/Countdown", _game_object, UIManager.GetInstance().game_window_layer1);
        }
    }

    /// <summary>
    /// Heals each ModelUnit on layer 10 within radius by value through UnitBloodReturn.
    /// </summary>
    public IEnumerator BloodReturn(object[] objs)
    {
        Vector3 _center = (Vector3)objs[1];
        int radius = (int)objs[2];
        int value = (int)objs[3];

        Collider[] units = Physics.OverlapSphere(_center, radius, 1 << 10);
        foreach (Collider item in units)
        {
            ModelUnit _unit = item.gameObject.GetComponent<View>().MyModel as ModelUnit;
            if (_unit == null)
                continue;
            ModelBattlefield.Instance.modelMilitary.UnitBloodReturn(_unit, value);
        }
        yield break;
    }

    /// <summary>
    /// Parses closeEffect again to get its second field. Together with CastleProp.percent, that
    /// field boosts each ModelUnit on layer 10 within attack_range through UnitAddAttack.
    /// </summary>
    public IEnumerator AddAttack(object[] objs)
    {
        Vector3 _center = (Vector3)objs[1];
        ModelMagic _model = (ModelMagic)objs[2];
        string[] _paramteters = _model.CastleProp.closeEffect.Split(';');

        Collider[] units = Physics.OverlapSphere(_center, _model.attack_range, 1 << 10);
        foreach (Collider item in units)
        {
            var _unit = item.gameObject.GetComponent<View>().MyModel as ModelUnit;
            if (_unit == null)
                continue;

            ModelBattlefield.Instance.modelMilitary.UnitAddAttack(_unit, int.Parse(_paramteters[1]), _model.CastleProp.percent);
        }
        yield break;
    }
}
