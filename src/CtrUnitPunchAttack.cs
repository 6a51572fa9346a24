/*
 * Controller for UnitPunchAttack. It samples a 3-by-2 block of points around the hit position,
 * collects the grid cells found there, and damages each distinct attached block once by the given
 * amount.
 */
using Core.MVC;
using LumenWorks.Framework.IO.Csv;
using System.Collections.Generic;
using UnityEngine;

public class CtrUnitPunchAttack : Controller
{
    public CtrUnitPunchAttack()
        : base()
    {
    }

    public override void RegistEventHandle()
    {
        AddEventHandler(EventTypes.UnitPunchAttack, UnitPunchAttackHandle);
    }

    // 拳击攻击   放到控制器里
    private void UnitPunchAttackHandle(object[] args)
    {
        Vector3 pos = (Vector3)args[0];
        int damageVal = (int)args[1];

        List<SingleGridInfo> gridInfoList = new List<SingleGridInfo>();

        // i runs from -1 to 1 and j from 0 to 1, giving six points. For example, pos (4,7) checks
        // x = 3, 4, 5 at y = 7 and y = 8.
        for (int i = -1; i < 2; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                Vector3 targetPos = pos;
                targetPos.x += i;
                targetPos.y += j;

                // 沿着攻击方向确定拳击范围
                SingleGridInfo gridInfo = ModelBattlefield.Instance.modelGrid.GetGridInfoByPos(targetPos);

                // A point with no grid cell returns null and is skipped.
                if (gridInfo != null)
                    gridInfoList.Add(gridInfo);
            }
        }

        if (gridInfoList.Count == 0)
            return;

        // A block covering several sampled cells is damaged only once, because the first entry is
        // kept.
        Dictionary<GridItemInfo, int> gridItemInfoes = new Dictionary<GridItemInfo, int>();
        gridInfoList.ApplyAllItem(item =>
            {
                item.listAttachBody.ApplyAllItem(b =>
                    {
                        if (!gridItemInfoes.ContainsKey(b))
                        {
                            gridItemInfoes.Add(b, damageVal);
                        }
                    });
                
            });

        // Each attached body's mod is cast to ModelBlock and takes damageVal.
        gridItemInfoes.ApplyAllItem(a => (a.Key.mod as ModelBlock).GetAttack(a.Value));
    }
}
