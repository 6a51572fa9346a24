/*
 * Singleton model behind the castle layout editor. It keeps the placed rooms in mRoomList and a 60
 * by 40 occupancy grid in which every cell points at the room covering it. BuildCastle loads a
 * player's saved layout from CSV. SelectBuilding, MoveBuilding and DragEnd carry out a drag and
 * check each spot with FindSpaveMove, and DragEnd leaves bEnabled true only if every room sits
 * legally. EditSave reports bEnabled and, while it holds, writes the layout and inventory counts
 * back as semicolon-separated strings.
 */
using System;
using System.Collections.Generic;
using Core.MVC;
using UnityEngine;

public class ModelEditCastle : Model
{
    public List<ModelEditRoom> mRoomList;
    /// <summary>
    /// Maps each cell to the room covering it, or null when free. MoveBuilding does not write it,
    /// so during a drag it still holds the positions from before the drag.
    /// </summary>
    private ModelEditRoom[,] mSpaveGrid;
    private ModelEditRoom mSelectRoom;
    /// <summary>
    /// Grid offset of the current drag from mSelectPos; MoveBuilding skips all work while it is
    /// unchanged.
    /// </summary>
    private Vector2i mDeltaPos;
    /// <summary>
    /// Origin of the selected room at the moment it was picked.
    /// </summary>
    private Vector2i mSelectPos;
    /// <summary>
    /// Candidate origin being checked for the selected room.
    /// </summary>
    private Vector2i mWillPos;
    private int mPlayerID;

    private TemplateCastleMap mCastleMap;

    private static ModelEditCastle mInstance;
    public static ModelEditCastle Instance
    {
        get
        {
            // The lazily created instance has no room list or grid until Init runs.
            if (mInstance == null)
            {
                mInstance = new ModelEditCastle();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Whether the current layout is legal; EditSave saves only while it is true.
    /// </summary>
    private bool bEnabled = true;

    private static int mMaxWidth = 60;
    private static int mMaxHeight = 40;

    /// <summary>
    /// Replaced through SetMilitaryList. EditSave reads each count.text at save time.
    /// </summary>
    private Dictionary<int, MilitaryItem> dicMilitary = new Dictionary<int, MilitaryItem>();
    private Dictionary<int, MilitaryItem> dicMissile = new Dictionary<int, MilitaryItem>();

    public void Init()
    {
        mRoomList = new List<ModelEditRoom>();
        mSpaveGrid = new ModelEditRoom[mMaxWidth, mMaxHeight];
        for(int i = 0;i < mMaxWidth; ++ i)
        {
            for(int j = 0;j < mMaxHeight;++ j)
            {
                mSpaveGrid[i, j] = null;
            }
        }
    }

    public void BuildCastle(int playerID)
    {
        mPlayerID = playerID;
        // The saved layout is keyed by the player ID as a string. With no row, mCastleMap keeps
        // its current value and EditSave creates one.
        TemplateCastleMap template = CsvManager.Instance.GetData<TemplateCastleMap>(mPlayerID.ToString());
        if (template != null)
        {
            mCastleMap = template;
            // roomID, xPos and yPos are parallel lists; each room is read by the same index from
            // all three, which are empty for a castle saved with no rooms.
            string[] templateIDs = template.strRoomsId.Equals(string.Empty) ? new string[0] : template.strRoomsId.ToStringArray();
            int[] xs = template.strRoomsPosX.Equals(string.Empty) ? new int[0] : template.strRoomsPosX.ToIntArray();
            int[] ys = template.strRoomsPosY.Equals(string.Empty) ? new int[0] : template.strRoomsPosY.ToIntArray();
            for (int i = 0; i < templateIDs.Length ;++ i)
            {
                string templateID = templateIDs[i];
                // xs and ys must hold at least as many entries as the ID list, and every room must
                // fit inside the 60 by 40 grid, or indexing throws.
                int x = xs[i];
                int y = ys[i];
                // addRoom has already raised CreateBuilding before the footprint cells below are
                // filled.
                ModelEditRoom model = addRoom(templateID, x, y);
                if(model == null)
                {
                    continue;
                }
                for (int w = 0;w < model.gridWidth; ++ w)
                {
                    for (int h = 0; h < model.gridHeight; ++ h)
                    {
                        mSpaveGrid[x + w, y + h] = model;
                    }
                }
            }
            InitInventoryNum(template.roomMilitarys,template.missileCount);
        }
        else
        {
            InitInventoryNum(string.Empty, string.Empty);
        }
    }

    public void InitInventoryNum(string militaryinventory,string missileInventory)
    {
        // The inventory strings reach the view unparsed, through the EditInventoryNum event.
        NotifyManager.RaiseEvent(EditorEvents.EditInventoryNum, militaryinventory,missileInventory);
    }

    public void SetMilitaryList(Dictionary<int,MilitaryItem> dic)
    {
        dicMilitary = dic;
    }

    public void SetMissileList(Dictionary<int, MilitaryItem> dic)
    {
        dicMissile = dic;
    }

    public ModelEditRoom addRoom(string templateId, int x, int y)
    {
        ModelEditRoom model = new ModelEditRoom();
        model.Init(templateId, x, y);
        // index matches the room's slot in mRoomList. MoveBuilding writes back through it, and
        // DeleteBuilding renumbers after a removal.
        model.index = mRoomList.Count;
        mRoomList.Add(model);

        Refresh(EditEvents.CreateBuilding, model);
        return model;
    }

    public void EditBuildingClean(params object[] paramsObject)
    {
        // The --i,++i step leaves i at 0, so each pass cleans and removes the first room until the
        // list is empty; three rooms take three passes, all at slot 0.
        for (int i = 0; i < mRoomList.Count; -- i,++ i)
        {
            mRoomList[i].EditBuildingClean();
            mRoomList.Remove(mRoomList[i]);
        }
        for (int i = 0; i < mMaxWidth; ++i)
        {
            for (int j = 0; j < mMaxHeight; ++j)
            {
                if (mSpaveGrid[i, j] != null)
                {
                    mSpaveGrid[i, j] = null;
                }
            }
        }
    }

    public void EditSave(params object[] paramsObject)
    {
        // The view learns the result first; an illegal layout is reported and not saved.
        Refresh(EditEvents.SaveResult, bEnabled);
        if (bEnabled == false)
        {
            return;
        }
        ModelEditRoom model = null;
        if (mCastleMap == null)
        {
            mCastleMap = new TemplateCastleMap();
        }
        mCastleMap.strRoomsId = string.Empty;
        mCastleMap.strRoomsPosX = string.Empty;
        mCastleMap.strRoomsPosY = string.Empty;
        // Example: room A at (2,0) and room B at (5,3) give ids 'A;B;', X '2;5;' and Y '0;3;'
        // before the trailing ';' is cut.
        for (int i = 0; i < mRoomList.Count; ++ i)
        {
            model = mRoomList[i];
            mCastleMap.strRoomsId += model.templateID + ";";
            mCastleMap.strRoomsPosX += model.gridX + ";";
            mCastleMap.strRoomsPosY += model.gridY + ";";
        }

        mCastleMap.Id = mPlayerID.ToString();
        // Removes the trailing ';'. With an empty room list the strings stay empty.
        if (mCastleMap.strRoomsId.Equals(string.Empty) == false)
        {
            mCastleMap.strRoomsId = mCastleMap.strRoomsId.Substring(0, mCastleMap.strRoomsId.Length - 1);
            mCastleMap.strRoomsPosX = mCastleMap.strRoomsPosX.Substring(0, mCastleMap.strRoomsPosX.Length - 1);
            mCastleMap.strRoomsPosY = mCastleMap.strRoomsPosY.Substring(0, mCastleMap.strRoomsPosY.Length - 1);
        }

        mCastleMap.roomMilitarys = string.Empty;
        foreach (var item in dicMilitary)
        {
            // Zero counts are left out, and count.text must parse as an integer or int.Parse
            // throws. Counts {1:3, 2:0, 4:5} give '1;3;4;5' after the trim.
            if(int.Parse(item.Value.count.text) == 0)
            {
                continue;
            }
            mCastleMap.roomMilitarys += string.Format("{0};{1};", item.Key, item.Value.count.text);
        }
        mCastleMap.missileCount = string.Empty;
        foreach (var item in dicMissile)
        {
            if (int.Parse(item.Value.count.text) == 0)
            {
                continue;
            }
            mCastleMap.missileCount += string.Format("{0};{1};", item.Key, item.Value.count.text);
        }

        if (mCastleMap.roomMilitarys.Equals(string.Empty) == false)
        {
            mCastleMap.roomMilitarys = mCastleMap.roomMilitarys.Substring(0, mCastleMap.roomMilitarys.Length - 1);
        }
        if (mCastleMap.missileCount.Equals(string.Empty) == false)
        {
            mCastleMap.missileCount = mCastleMap.missileCount.Substring(0, mCastleMap.missileCount.Length - 1);
        }
        // Passed by ref, so the save routine may replace the instance held in mCastleMap.
        ToolFile.SaveDataToCSV(ref mCastleMap);
    }

    public void DragEnd(params object[] _params)
    {
        // Only a drag that began on a room rebuilds and rechecks the layout.
        if(mSelectRoom == null) {
            return;
        }

        // Rebuilds the grid from the rooms' current positions, which drops the cells a moved room
        // has left.
        for (int i = 0; i < mMaxWidth; ++i)
        {
            for (int j = 0; j < mMaxHeight; ++j)
            {
                mSpaveGrid[i, j] = null;
            }
        }

        foreach (ModelEditRoom model in mRoomList)
        {
            for (int w = 0; w < model.gridWidth; ++w)
            {
                for (int h = 0; h < model.gridHeight; ++h)
                {
                    mSpaveGrid[model.gridX + w, model.gridY + h] = model;
                }
            }
        }

        bool bAllSpace = true;

        //修改碰撞信息
        foreach (ModelEditRoom model in mRoomList)
        {
            // FindSpaveMove checks against mSelectRoom, so each room in turn becomes the selection
            // while it is rechecked.
            mSelectRoom = model;
            mWillPos.x = model.gridX;
            mWillPos.y = model.gridY;
            // Military and RoomCore rooms are always legal here. Every other room needs a free
            // footprint and support below.
            if(mSelectRoom.roomType == BuildingTypes.Military ||
                mSelectRoom.roomType == BuildingTypes.RoomCore)
            {
                bEnabled = true;
            }
            else
            {
                //查找是否能移动到对应坐标
                bEnabled = FindSpaveMove(mWillPos);
                if(bEnabled == false)
                {
                    bAllSpace = false;
                }
            }

            // The position is unchanged; it is sent again so the view shows each room's legal or
            // illegal state.
            model.EditUpdateGridPos(mWillPos, bEnabled);
        }

        // Inside the loop bEnabled reflects only the last room checked; bAllSpace lets one illegal
        // room mark the whole layout illegal.
        if(bAllSpace == false)
        {
            bEnabled = false;
        }

        mSelectRoom = null;
    }

    public void SelectBuilding(params object[] paramsObject)
    {
        Vector3 currentTouchPosition = (Vector3)paramsObject[0];
        Vector2i Point = ViewEditRoom.WorldPosToGridPos(currentTouchPosition);
        // Touches outside the grid or on an empty cell select nothing and keep any earlier
        // selection.
        if(Point.x < 0 || Point.y < 0 ||
            Point.x >= mMaxWidth || Point.y >= mMaxHeight)
        {
            return;
        }
        ModelEditRoom model = mSpaveGrid[Point.x, Point.y];
        if(model == null)
        {
            return;
        }
        mSelectPos.x = model.gridX;
        mSelectPos.y = model.gridY;
        mSelectRoom = model;
        // Resetting the delta lets the first MoveBuilding with any non-zero grid offset take
        // effect.
        mDeltaPos = new Vector2i(0,0);
        model.EditSelectBuiding();
    }

    public void MoveBuilding(params object[] paramsObject)
    {
        // The converted offset is added to mSelectPos, so it counts from where the drag began.
        Vector3 deltaPos = (Vector3)paramsObject[0];
        if(mSelectRoom == null)
        {
            // With no room selected, the drag pans the camera using paramsObject[1].
            NotifyManager.RaiseEvent(EditorEvents.CameraMove,paramsObject[1]);
            return;
        }

        Vector2i deltaPoint = ViewEditRoom.DeltaPosToGridDeltaPos(deltaPos);
        if (mSelectRoom != null)
        {
            if (deltaPoint.x != mDeltaPos.x || deltaPoint.y != mDeltaPos.y)
            {
                mDeltaPos = deltaPoint;
                mWillPos = new Vector2i(mDeltaPos.x + mSelectPos.x, mDeltaPos.y + mSelectPos.y);
                // Clamps the origin so the footprint stays inside the grid: a room 4 wide dragged
                // to x 58 ends at x 56.
                if(mWillPos.x < 0)
                {
                    mWillPos.x = 0;
                }
                if(mWillPos.y< 0)
                {
                    mWillPos.y = 0;
                }
                if(mWillPos.x + mSelectRoom.gridWidth > mMaxWidth)
                {
                    mWillPos.x = mMaxWidth - mSelectRoom.gridWidth;
                }
                if(mWillPos.y + mSelectRoom.gridHeight > mMaxHeight)
                {
                    mWillPos.y = mMaxHeight - mSelectRoom.gridHeight;
                }

                //计算碰撞
                if(mSelectRoom.roomType != BuildingTypes.Military)
                {
                    bEnabled = FindSpaveMove(mWillPos);
                }
                else
                {
                    bEnabled = true;
                }
                mSelectRoom.EditUpdateGridPos(mWillPos, bEnabled);
                mRoomList[mSelectRoom.index] = mSelectRoom;
            }
        }
    }

    public void CreateBuilding(params object[] paramsObject)
    {
        TemplateEditRoom template = CsvManager.Instance.GetData<TemplateEditRoom>(paramsObject[0].ToString());
        // FindSpace returns (-1,-1) when nothing fits, and then no room is added.
        Vector2i emptySpace = FindSpace(template);
        if(emptySpace.x == -1)
        {
            return;
        }
        ModelEditRoom model = addRoom(paramsObject[0].ToString(), emptySpace.x, emptySpace.y);
        if(model != null)
        {
            for (int w = 0; w < model.gridWidth; ++w)
            {
                for (int h = 0; h < model.gridHeight; ++h)
                {
                    mSpaveGrid[emptySpace.x + w, emptySpace.y + h] = model;
                }
            }
        }
        // The new room sits where FindSpace found a free, supported spot, so the layout is marked
        // legal.
        bEnabled = true;
    }

    /// <summary>
    /// Needs a footprint that lies inside the grid. Fails if any covered cell belongs to another
    /// room, and above row 0 it also checks the single row just below.
    /// </summary>
    private bool FindSpaveMove(Vector2i pos)
    {
        for (int i = 0; i < mSelectRoom.gridWidth; ++i)
        {
            for (int j = 0; j < mSelectRoom.gridHeight; ++j)
            {
                if (mSpaveGrid[i + pos.x, j + pos.y] != null &&
                    mSpaveGrid[i + pos.x, j + pos.y] != mSelectRoom)
                {
                    return false;
                }
            }
        }
        if(pos.y != 0)
        {
            int count = 0;
            // Runs once, for row pos.y - 1. Example: a room 3 wide at (10,5) checks cells 10 to 12
            // of row 4. It needs at least one of them filled, none a Defense room and none the
            // room itself, so a room lifted by one row during a drag fails on its own old cells.
            for (int y = pos.y - 1; y < pos.y; ++y)
            {
                for (int i = 0; i < mSelectRoom.gridWidth; ++i)
                {
                    if (mSpaveGrid[pos.x + i, y] != null)
                    {
                        ++ count;
                    }
                    //下面位置是自己,或者是防御塔
                    if(mSpaveGrid[pos.x + i, y] == mSelectRoom ||
                        (mSpaveGrid[pos.x + i, y] != null && mSpaveGrid[pos.x + i, y].roomType == BuildingTypes.Defense)) 
                    {
                        return false;
                    }
                }
            }
            if(count < 1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Scans column by column from the left, and within a column from row 0 upward, and returns the
    /// first origin found. A room 4 wide and 3 high is tried at columns 0 to 39 and rows 0 to 22.
    /// </summary>
    private Vector2i FindSpace(TemplateEditRoom tmpSelectRoom)
    {
        Vector2i vecPos;
        vecPos = new Vector2i();
        vecPos.x = -1;
        vecPos.y = -1;
        bool bMove = true;
        for(int i = 0;i + tmpSelectRoom.RoomWidth < 40 + 4; ++ i)
        {
            for(int j = 0;j + tmpSelectRoom.RoomHeight < 25 + 1; ++ j)
            {
                if(mSpaveGrid[i, j] == null)
                {
                    bMove = true;
                    for(int w = 0;w < tmpSelectRoom.RoomWidth && bMove; ++w)
                    {
                        for(int h = 0; h < tmpSelectRoom.RoomHeight && bMove; ++h)
                        {
                            if(mSpaveGrid[i + w, j + h] != null)
                            {
                                bMove = false;
                            }
                        }
                    }
                    if(bMove)
                    {
                        //如果放置点下面有地方没有放置，那么不可以添加
                        bool bHasSpace = true;
                        // Stricter than FindSpaveMove: every cell in the row below must hold a
                        // non-Defense room, not just one of them.
                        if(j != 0)
                        {
                            for(int s = 0;s < tmpSelectRoom.RoomWidth; ++ s)
                            {
                                //下面位置是防御塔
                                if(mSpaveGrid[i + s, j - 1] == null || mSpaveGrid[i + s, j - 1].roomType == BuildingTypes.Defense)
                                {
                                    bHasSpace = false;
                                    break;
                                }
                            }
                        }

                        if(bHasSpace)
                        {
                            vecPos.x = i;
                            vecPos.y = j;
                            return vecPos;
                        }
                    }
                }
            }
        }

        return vecPos;
    }

    public void Destroy()
    {
        // After Destroy the list and grid are null but the instance remains, so Init must run
        // before it is used again.
        mSpaveGrid = null;
        if(mSelectRoom != null)
        {
            mSelectRoom = null;
        }
        foreach (ModelEditRoom room in mRoomList)
        {
            room.EditBuildingClean();
        }
        mRoomList.Clear();
        mRoomList = null;
    }

    public void DeleteBuilding(params object[] paramsObject)
    {
        Vector3 currentTouchPosition = (Vector3)paramsObject[0];
        Vector2i Point = ViewEditRoom.WorldPosToGridPos(currentTouchPosition);
        if (Point.x < 0 || Point.y < 0 ||
            Point.x >= mMaxWidth || Point.y >= mMaxHeight)
        {
            return;
        }
        ModelEditRoom model = mSpaveGrid[Point.x, Point.y];
        if (model == null)
        {
            return;
        }

        // Matches rooms by origin. The break right after Remove keeps the foreach from continuing
        // over the changed list.
        foreach (ModelEditRoom _model in mRoomList)
        {
            if (_model.gridX == model.gridX &&
                _model.gridY == model.gridY)
            {
                _model.EditBuildingClean();
                mRoomList.Remove(_model);
                break;
            }
        }

        for (int w = 0; w < model.gridWidth; ++w)
        {
            for (int h = 0; h < model.gridHeight; ++h)
            {
                mSpaveGrid[model.gridX + w, model.gridY + h] = null;
            }
        }

        // Renumbers so each index again equals the room's slot in mRoomList.
        int i = 0;
        foreach(var _model in mRoomList)
        {
            _model.index = i++;
        }
    }
}
