/*
 * Vector2i is an integer grid coordinate for the layout editor. ModelEditRoom is one placed room,
 * and Init reads its size, type, model path and tip ID from TemplateEditRoom. The grid origin
 * changes only through Init and EditUpdateGridPos. Moves, selection and removal reach the view as
 * Refresh events, while ModelEditCastle owns the occupancy checks.
 */
using Core.MVC;
using UnityEngine;

public struct Vector2i
{
    public int x;
    public int y;

    public Vector2i(int _x,int _y)
    {
        x = _x;
        y = _y;
    }
}

/// <summary>
/// 建筑物编辑模型
/// </summary>
public class ModelEditRoom : Model
{
    /// <summary>
    /// Offsets used only by PointToPos.
    /// </summary>
    private const int modifyGridWidth = 27;
    private const int modifyGridHeight = 0;
    private const int modifyUnitSize = 1;

    public string tipID;
    public string modelPath;
    private string roomID;
    private int mGridWidth;
    private int mGridHeight;
    private int mGridX;
    private int mGridY;
    private int _index;
    private BuildingTypes _type;

    public string templateID
    {
        get
        {
            return roomID;
        }
    }

    public int gridWidth
    {
        get
        {
            return mGridWidth;
        }
    }

    public int gridHeight
    {
        get
        {
            return mGridHeight;
        }
    }

    /// <summary>
    /// ModelEditCastle keeps this equal to the room's slot in its mRoomList.
    /// </summary>
    public int index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
        }
    }

    public int gridX
    {
        get
        {
            return mGridX;
        }
    }

    public int gridY
    {
        get
        {
            return mGridY;
        }
    }

    public BuildingTypes roomType
    {
        get
        {
            return _type;
        }
    }

    public ModelEditRoom()
    {
        
    }

    public void Init(string _roomID, int x, int y)
    {
        roomID = _roomID;
        mGridX = x;
        mGridY = y;
        TemplateEditRoom templateEditRoom = CsvManager.Instance.GetData<TemplateEditRoom>(_roomID);
        tipID = templateEditRoom.tipID;
        modelPath = templateEditRoom.model;
        mGridWidth = templateEditRoom.RoomWidth;
        mGridHeight = templateEditRoom.RoomHeight;
        // The template's integer type is cast straight to BuildingTypes.
        _type = (BuildingTypes)templateEditRoom.type;
    }

    public void EditUpdateGridPos(Vector2i pos, bool enable)
    {
        mGridX = pos.x;
        mGridY = pos.y;
        // enable tells the view whether the new position is legal.
        Refresh(EditBuildingEvents.UpdateGridPos, enable);
    }

    public void EditSelectBuiding()
    {
        Refresh(EditBuildingEvents.SelectBuiding);
    }

    public void EditBuildingClean()
    {
        Refresh(EditBuildingEvents.DestroyBuilding);
    }


    /// <summary>
    /// 返回相机中心显示的位置，比实际位置偏右上角一点
    /// </summary>
    /// <returns></returns>
    public Vector3 PointToPos()
    {
        // Example: a room at grid (10,4) gives (37,4,0).
        return new Vector3(gridX * modifyUnitSize + modifyGridWidth,
            gridY * modifyUnitSize);
    }
    
}
