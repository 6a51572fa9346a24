/*
 * One grid cell: a fixed ID, its world position, and the items attached to it in insertion order.
 * The cell counts as empty exactly when no item is attached.
 */
using Core.MVC;
using System.Collections.Generic;
using System;

public class SingleGridInfo
{
    public int ID;
    public UnityEngine.Vector3 worldPos;

    private List<GridItemInfo> mAttachBodyList;
    /// <summary>
    /// Exposes the live list, so changes made through it alter IsEmpty.
    /// </summary>
    public List<GridItemInfo> listAttachBody
    {
        get
        {
            return mAttachBodyList;
        }
    }

    public SingleGridInfo(int _ID)
    {
        ID = _ID;
        mAttachBodyList = new List<GridItemInfo>();
    }

    public bool IsEmpty()
    {
        return mAttachBodyList.Count <= 0;
    }

    public bool IsExitsType(GridItemType gridItemType)
    {
        return mAttachBodyList.Exists(item => item.type == gridItemType);
    }

    public void AddItem(GridItemInfo gridItemInfo)
    {
        mAttachBodyList.Add(gridItemInfo);
    }

    public void RemoveItem(GridItemInfo gridItemInfo)
    {
        // List.Remove drops only the first equal entry, so an item added twice stays attached
        // once.
        mAttachBodyList.Remove(gridItemInfo);
    }
}
