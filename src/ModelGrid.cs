/*
 * Occupancy grid for the battlefield: 66 columns by 51 rows of SingleGridInfo cells, each with a
 * numeric ID and a world position, where column x sits at world x plus 40. Items are attached and
 * detached by world position through PosToPoint. The first item on a cell records its ID in
 * validGrid, and a cell that empties again is passed to GridMonitorManager, which runs a callback
 * once all cells of a watched set have emptied. The query methods scan square or rectangular
 * blocks around a position for placement checks and debug views.
 */
using System.Collections.Generic;
using Core.MVC;
using UnityEngine;

public class ModelGrid : Model
{
    public const int offset_left    = 40;
    public const int offset_bottom  = 0;

    public const int max_col        = 65;
    public const int max_row        = 50;
    public const int unit_size      = 1;
    private SingleGridInfo[,] gridSpaceInfos;

    private GridMonitorManager gridMonitorManager;
    private List<int> validGrid;

    public ModelGrid()
    {

    }

    public void Init()
    {
        // The +1 is needed because max_col and max_row are inclusive indices, as IsPointLegal
        // treats them.
        gridSpaceInfos = new SingleGridInfo[max_col + 1, max_row + 1];

        for (int i = 0; i <= max_col; i ++) {
            for (int j = 0; j <= max_row; j ++) {
                // The ID is '1' followed by column and row as three digits each: column 5, row 12
                // give 1005012.
                int ID = System.Convert.ToInt32(1 + i.ToString("D3") + j.ToString("D3"));
                gridSpaceInfos[i, j] = new SingleGridInfo(ID);
                gridSpaceInfos[i, j].worldPos = PointToPos(i, j);
            }
        }

        gridMonitorManager = new GridMonitorManager();
        gridMonitorManager.Init();

        validGrid = new List<int>();
       
    }


    public void AddItemAt(GridItemInfo item, Vector3 pos)
    {
        IntPoint intPoint = PosToPoint(pos);
        if (IsPointLegal(intPoint)) {
            if (gridSpaceInfos[intPoint.x, intPoint.y].IsEmpty()) {
                // Recorded only when a cell goes from empty to occupied. RemoveItemAt never
                // removes it, and a cell that empties and fills again is added again.
                validGrid.Add(gridSpaceInfos[intPoint.x, intPoint.y].ID);
            }
            gridSpaceInfos[intPoint.x, intPoint.y].AddItem(item);
        }
    }

    public void RemoveItemAt(GridItemInfo item, Vector3 pos)
    {
        IntPoint intPoint = PosToPoint(pos);
        if (IsPointLegal(intPoint)) {
            SingleGridInfo gridInfo = gridSpaceInfos[intPoint.x, intPoint.y];
            gridInfo.RemoveItem(item);
            // Runs whenever the cell is empty after the call, even if item was not attached.
            if (gridInfo.IsEmpty())
            {
                //检测是否有监听，移除监听
                gridMonitorManager.CheckRemove(gridInfo);
            }
        }
    }


    public List<Vector3> GetNonemptyGridPosAll()
    {
        List<Vector3> posList = new List<Vector3>();

        // Runs to the last column and row, which AddItemAt accepts.
        for (int i = 0; i <= max_col; i ++)
        {
            for (int j = 0; j <= max_row; j ++)
            {
                if (gridSpaceInfos[i, j].IsEmpty() == false)
                {
                    posList.Add(gridSpaceInfos[i, j].worldPos);
                }
            }
        }

        return posList;
    }

    /// <summary>
    /// Collects every empty cell within two cells (a 5 by 5 block) of any occupied cell, keyed by
    /// ID so that a cell near several occupied ones appears once.
    /// </summary>
    public Dictionary<int,Vector3> GetIsNonemptyGridAroundAll()
    {
        Dictionary<int, Vector3> posList = new Dictionary<int, Vector3>();

        for (int i = 0; i <= max_col; i++)
        {
            for (int j = 0; j <= max_row; j++)
            {
                if (gridSpaceInfos[i, j].IsEmpty()) {
                    continue;
                }
                // worldPos maps back to (i, j), since PointToPos and PosToPoint invert each other
                // on legal cells.
                IntPoint intPoint = PosToPoint(gridSpaceInfos[i, j].worldPos);
                for(int icol = intPoint.x - 2;icol <= intPoint.x + 2; ++ icol)
                {
                    for (int jrow = intPoint.y - 2; jrow <= intPoint.y + 2; ++jrow)
                    {
                        if (IsPoingLegal(icol, jrow) == false)
                        {
                            continue;
                        }
                        if (gridSpaceInfos[icol, jrow].IsEmpty() && posList.ContainsKey(gridSpaceInfos[icol, jrow].ID) == false)
                        {
                            posList.Add(gridSpaceInfos[icol, jrow].ID, gridSpaceInfos[icol, jrow].worldPos);
                        }
                    }
                } 
            }
        }

        return posList;
    }


    /// <summary>
    /// Returns true when a placement at pos is blocked: below world y 1, or any occupied cell
    /// within targetSize, center included. A center outside the grid returns false.
    /// </summary>
    public bool IsNonemptyGridAround(Vector3 pos, int targetSize)
    {
        //距离地面太近
        if (pos.y < 1)
        {
            UIManager.GetInstance().ShowErrorMessage("距离地面太近");
            return true;
        }

        IntPoint intPoint = PosToPoint(pos);
        if (IsPointLegal(intPoint) == false)
        {
            return false;
        }

        for (int i = intPoint.x - targetSize; i <= intPoint.x + targetSize; ++i)
        {
            for(int j = intPoint.y - targetSize; j <= intPoint.y + targetSize; ++j)
            {
                if (IsPoingLegal(i,j) == false)
                {
                    continue;
                }
                if (gridSpaceInfos[i,j].IsEmpty() == false)
                {
                    UIManager.GetInstance().ShowErrorMessage("距离建筑物太近");
                    if(ManagerBattlefield.Instance)
                    {
                        // Shows the nearby cells through whichever manager instance is present,
                        // checking the battlefield first, with a fixed radius of 2.
                        ManagerBattlefield.Instance.ShowNonemptyGridAround(2);
                    }
                    else if(ManagerActivity.Instance)
                    {
                        ManagerActivity.Instance.ShowNonemptyGridAround(2);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    public List<SingleGridInfo> GetNonemptyGridAround(Vector3 pos, int targetSize)
    {
        IntPoint intPoint = PosToPoint(pos);
        List<SingleGridInfo> resultList = new List<SingleGridInfo>();
        if (IsPointLegal(intPoint) == false)
        {
            return resultList;
        }

        // Inclusive range: the block runs from -targetSize to targetSize, and the center cell is
        // skipped.
        for (int i = intPoint.x - targetSize; i <= intPoint.x + targetSize; ++i)
        {
            for (int j = intPoint.y - targetSize; j <= intPoint.y + targetSize; ++j)
            {
                if (IsPoingLegal(i, j) == false)
                {
                    continue;
                }
                // Example: targetSize 1 gives the 8 neighbours, and targetSize 2 gives up to 24
                // cells.
                if(i == intPoint.x && j == intPoint.y)
                {
                    continue;
                }
                if (gridSpaceInfos[i,j].IsEmpty() == false)
                {
                    resultList.Add(gridSpaceInfos[i, j]);
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// 获取指定范围内的非空格子
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="xRange"></param>
    /// <param name="yRange"></param>
    /// <returns></returns>
    public List<SingleGridInfo> GetNonemptyGrid(Vector3 pos, int xRange, int yRange)
    {
        IntPoint intPoint = PosToPoint(pos);
        List<SingleGridInfo> resultList = new List<SingleGridInfo>();
        if (IsPointLegal(intPoint) == false)
        {
            return resultList;
        }

        // Example: xRange 2 and yRange 1 scan a 5 by 3 block, up to 14 cells once the center is
        // skipped.
        for (int i = intPoint.x - xRange; i <= intPoint.x + xRange; ++i)
        {
            for (int j = intPoint.y - yRange; j <= intPoint.y + yRange; ++j)
            {
                if (IsPoingLegal(i, j) == false)
                {
                    continue;
                }
                if (i == intPoint.x && j == intPoint.y)
                {
                    continue;
                }
                if (gridSpaceInfos[i, j].IsEmpty() == false)
                {
                    resultList.Add(gridSpaceInfos[i, j]);
                }
            }
        }
        return resultList;
    }

    public SingleGridInfo GetGridInfoByPos(Vector3 pos)
    {
        IntPoint intPoint = PosToPoint(pos);
        if (IsPointLegal(intPoint))
        {
            return gridSpaceInfos[intPoint.x, intPoint.y];
        }
        // Null for positions whose cell lies outside the grid.
        return null;
    }

    public static Vector3 PointToPos(int x, int y)
    {
        // Inverse of PosToPoint for legal cells: (5,12) maps to world (45,12,0).
        return new Vector3(x * unit_size + offset_left,
            y * unit_size);
    }

    public void AddGridMonitor(List<Vector3> gridPosList, System.Action callback)
    {
        List<SingleGridInfo> gridInfoList = new List<SingleGridInfo>();
        // Positions outside the grid are dropped. If none resolve, no monitor is made and the
        // callback never runs.
        gridPosList.ApplyAllItem(
            (Vector3 pos) =>
            {
                SingleGridInfo gridInfo = GetGridInfoByPos(pos);
                if (gridInfo != null)
                {
                    gridInfoList.Add(gridInfo);
                }
            }
        );
        if (gridInfoList.Count != 0)
        {
            gridMonitorManager.AddMonotorAction(gridInfoList, callback);
        }
    }

    /// <summary>
    /// 除以一个unit_size 然后减去offset是世界坐标到格子坐标转换
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    IntPoint PosToPoint(Vector3 pos)
    {
        // Truncates toward zero: x 45.7 gives column 5, and x 39.5 gives 0. Columns left of the
        // offset clamp to 0, but y is not clamped, so a y of -1 or less stays negative and
        // IsPointLegal rejects it.
        int x = (int)(pos.x / unit_size - offset_left);
        int y = (int)(pos.y / unit_size);
        if (x < 0)
        {
            x = 0;
        }

        return new IntPoint(x, y);
    }

    bool IsPointLegal(IntPoint intPoint)
    {
        return intPoint.x >= 0 && intPoint.x <= max_col &&
                intPoint.y >= 0 && intPoint.y <= max_row;
    }

    /// <summary>
    /// IsPointLegal for a column and row; the scans use this form.
    /// </summary>
    bool IsPoingLegal(int x, int y)
    {
        return IsPointLegal(new IntPoint(x, y));
    }

    public bool IsValidGrid(int gridID)
    {
        // Linear search of validGrid.
        return validGrid.Contains(gridID);
    }

    public void UpdateMonitorGrid()
    {
        // Prunes watched IDs never recorded as occupied; this removal runs no callbacks.
        gridMonitorManager.ClearEmptyGrid();
    }
}
