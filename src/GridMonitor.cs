/*
 * Watches sets of grid cells and runs a callback once every watched cell has emptied.
 * GridMonitorManager gives each watched set its own GridMonitor under a running monitor ID. It
 * maps every grid ID to that monitor, so ModelGrid can route an emptied cell through CheckRemove
 * to the one monitor holding it. ClearEmptyGrid uses RemoveEmptyGrid to prune IDs that ModelGrid
 * never recorded as occupied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GridMonitor
{
    List<int> mTargetIDs;
    Action onValueChanged;

    public GridMonitor()
    {

    }

    public void Init(List<int> targetID, Action callback)
    {
        // Stores the caller's list itself, not a copy, and RemoveID returns this same list.
        mTargetIDs = targetID;
        onValueChanged = callback;
    }

    /// <summary>
    /// 移除ID并是否返回剩余的ID
    /// </summary>
    /// <param name="targetID"></param>
    /// <returns></returns>
    public List<int> RemoveID(int targetID)
    {
        // Unknown IDs leave the list untouched. The callback fires only on the removal that
        // empties the list, so removing the last ID a second time does nothing.
        if (mTargetIDs.Contains(targetID))
        {
            mTargetIDs.Remove(targetID);
            if(mTargetIDs.Count == 0)
            {
                onValueChanged();
            }
        }

        return mTargetIDs;
    }

    /// <summary>
    /// 检测是否为空网格
    /// </summary>
    public void RemoveEmptyGrid()
    {
        for (int i = 0; i < mTargetIDs.Count; i ++)
        {
            if(ModelBattlefield.Instance.modelGrid.IsValidGrid(mTargetIDs[i]) == false)
            {
                mTargetIDs.RemoveAt(i);
                // Steps back so the item that shifted into slot i is checked too. Pruning can
                // empty the list without running the callback.
                i--;
            }
        }
    }
}

public class GridMonitorManager
{
    int nextMonitorId;
    Dictionary<int, int> dicGridId2MonitorId;
    Dictionary<int, GridMonitor> dicGridMonitorId2GridList;
    public GridMonitorManager()
    {

    }
    public void Init()
    {
        nextMonitorId = 0;
        dicGridId2MonitorId = new Dictionary<int, int>();
        dicGridMonitorId2GridList = new Dictionary<int, GridMonitor>();
    }

    public void AddMonotorAction(List<SingleGridInfo> gridInfoTargetList, Action callback)
    {
        List<int> intGridInfoList = new List<int>();
        intGridInfoList = gridInfoTargetList.Select(gridInfo => gridInfo.ID).ToList<int>();
        GridMonitor gridMonitor = new GridMonitor();
        gridMonitor.Init(intGridInfoList, callback);

        dicGridMonitorId2GridList.Add(nextMonitorId, gridMonitor);
        intGridInfoList.ApplyAllItem(
            (int gridId) =>
            {
                try
                {
                    // Dictionary.Add throws on a grid ID that is already watched. The first
                    // monitor keeps it, the error is only logged, and the new monitor still lists
                    // the ID.
                    dicGridId2MonitorId.Add(gridId, nextMonitorId);
                }
                catch(Exception e)
                {
                    UnityEngine.Debug.Log("Add Item " + gridId + " Error: " + e.Message);
                }
            }
        );
        nextMonitorId++;
    }

    /// <summary>
    /// 检擦是否监听
    /// </summary>
    /// <param name="gridInfo"></param>
    /// <returns></returns>
    public bool CheckRemove(SingleGridInfo gridInfo)
    {
        // Returns true whenever the cell is watched, even if its monitor has already dropped the
        // ID, since entries are never taken out of the map.
        if (dicGridId2MonitorId.ContainsKey(gridInfo.ID))
        {
            dicGridMonitorId2GridList[dicGridId2MonitorId[gridInfo.ID]].RemoveID(gridInfo.ID);
            return true;
        }
        return false;
    }

    public void ClearEmptyGrid()
    {
        foreach(var pair in dicGridMonitorId2GridList)
        {
            pair.Value.RemoveEmptyGrid();
        }
    }
}
