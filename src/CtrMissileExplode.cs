/*
 * Controller for the MissileExplode event, whose arguments are the blast position and the
 * ModelMissile. It first calls the military model's MissileExplode, then applies the missile's
 * effect to units. With a positive AttackRadius, every unit collider in a sphere is affected.
 * Otherwise it casts a horizontal ray and, if that misses, a vertical one, so at most one unit is
 * hit. Finally it gathers the grid cells covered by the blast and applies the same effect once to
 * each distinct block attached to them.
 */
using Core.MVC;
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CtrMissileExplode : Controller
{
    public CtrMissileExplode()
        : base()
    {
    }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.MissileExplode, MissileExplodeHandle);
    }

    private void MissileExplodeHandle(object[] args)
    {
        ModelBattlefield.Instance.modelMilitary.MissileExplode();
        // args[0] must be a boxed Vector3 and args[1] a ModelMissile, or these casts throw.
        Vector3 pos = (Vector3)args[0];
        ModelMissile model = (ModelMissile)args[1];

        ModelGrid modelGrid = ModelBattlefield.Instance.modelGrid;
        List<SingleGridInfo> gridInfoList = new List<SingleGridInfo>();

        if (model.AttackRadius > 0)                    // 范围伤害
        {
            gridInfoList = modelGrid.GetNonemptyGridAround(pos, model.AttackRadius);

            // Only colliders on the DefensMilitary layer are hit. Every hit
            // collider must carry a View component or GetComponent returns null and this throws.
            Collider[] gos = Physics.OverlapSphere(pos, model.AttackRadius, (int)Layers.DefensMilitary);
            foreach (Collider item in gos)
            {
                ModelUnit modelUnit = item.gameObject.GetComponent<View>().MyModel as ModelUnit;
                if (modelUnit == null)
                    continue;

                // Missile types other than MT_Attack and MT_Frozen leave the unit untouched here.
                if (model.missileType == ModelMissile.MissileType.MT_Attack)
                {
                    // For the HP-bar check that follows, modelUnit.Name must parse as an int, or
                    // int.Parse throws.
                    ModelBattlefield.Instance.modelMilitary.UnitGetAttack(modelUnit, model.AttackValue);

                    // 更新血条
                    if(ConstantFun.IsDefenseMilitary(int.Parse(modelUnit.Name)))
                    {
                        UIGame uiGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
                        uiGame.UpdateHPBar(modelUnit.HardBlood, modelUnit.MaxBlood);
                    }
                }
                else if (model.missileType == ModelMissile.MissileType.MT_Frozen)
                {
                    modelUnit.StopMove(model.effectTime);
                }
            }
        }
        else                                    // 线性伤害
        {
            // Without a radius, the cell query uses ExplodeWidth and ExplodeHeight instead.
            gridInfoList = modelGrid.GetNonemptyGrid(pos, model.ExplodeWidth, model.ExplodeHeight);

            Debug.DrawLine(pos + Vector3.left * model.ExplodeWidth, pos - Vector3.left * model.ExplodeWidth);
            RaycastHit info;
            // The ray starts ExplodeWidth to the left of pos and runs 2*ExplodeWidth to the right,
            // spanning pos evenly; for example, width 3 at x=10 scans x from 7 to 13. Raycast
            // reports only the first hit, and in this branch the unit takes AttackValue whatever
            // the missileType.
            if (Physics.Raycast(pos + Vector3.left * model.ExplodeWidth, Vector3.right, out info, model.ExplodeWidth * 2, (int)Layers.DefensMilitary))
            {
                ModelUnit model2 = info.transform.gameObject.GetComponent<View>().MyModel as ModelUnit;
                ModelBattlefield.Instance.modelMilitary.UnitGetAttack(model2, model.AttackValue);
            }
            else if(Physics.Raycast(pos + Vector3.up * model.ExplodeHeight, Vector3.down, out info, model.ExplodeHeight * 2, (int)Layers.DefensMilitary))
            {
                ModelUnit model2 = info.transform.gameObject.GetComponent<View>().MyModel as ModelUnit;
                ModelBattlefield.Instance.modelMilitary.UnitGetAttack(model2, model.AttackValue);
            }
            Debug.DrawLine(pos + Vector3.up * model.ExplodeHeight, pos - Vector3.up * model.ExplodeHeight);
        }

        // With no covered cells, no block is affected, and the unit effects above are the whole
        // result.
        if (gridInfoList.Count == 0)
            return;

        // Keyed by block, so a block attached to several covered cells is hit once. For example, a
        // block spanning three cells takes AttackValue once, not three times.
        Dictionary<GridItemInfo, int> gridItemInfoes = new Dictionary<GridItemInfo, int>();
        gridInfoList.ApplyAllItem(y =>
            {
                y.listAttachBody.ApplyAllItem(b =>
                    {
                        if (!gridItemInfoes.ContainsKey(b))
                        {
                            gridItemInfoes.Add(b, model.AttackValue);
                        }
                    });
            });

        if (model.missileType == ModelMissile.MissileType.MT_Attack)
        {
            gridItemInfoes.ApplyAllItem(a => (a.Key.mod as ModelBlock).GetAttack(a.Value));
        }
        else if(model.missileType == ModelMissile.MissileType.MT_Frozen)
        {
            // For frozen missiles, AttackValue is passed to Frozen together with effectTime.
            gridItemInfoes.ApplyAllItem(a => (a.Key.mod as ModelBlock).Frozen(a.Value, model.effectTime));
        }
    }
}
