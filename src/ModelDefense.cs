/*
 * Runtime building models built from CSV templates. ModelDefense sets up its base building as
 * Defense and loads block data from the template's Path_01. It then reads the player's RoomDatas
 * row, keyed by player and numeric template ID, to give its defense core a level, a bullet type
 * and attack settings. ModelRoom picks its building type from the room ID, reads gold as spoils
 * for the other rooms, and hands them to its room core.
 */
using UnityEngine;
using Core.MVC;

public class ModelDefense : ModelBuilding
{
    public ModelDefense()
    {

    }

    public virtual void Init(int playerId, string templateId, int buildingId,int roomId)
    {
        TemplateDefense templateDefense = CsvManager.Instance.GetData<TemplateDefense>(templateId);
        base.Init(buildingId, roomId,BuildingTypes.Defense);
        InitBlockData(playerId, templateId, templateDefense.Path_01);
        // int.Parse throws a FormatException if templateId is not numeric.
        RoomDatas data = CsvDoubleKeyManager.Instance.GetData<RoomDatas>(playerId, int.Parse(templateId));
        ModelCoreDefense core = Core as ModelCoreDefense;
        core.InitDefense(data.defLevel, templateDefense.maxLevel, data.bulletType.ToString(), templateDefense.Cost,
            templateDefense.missileItemNumber);
        core.seek = templateDefense.seek;
        core._height = templateDefense._height;
        core.min_distince = templateDefense.min_distince;
        core.continueAttackInterval = templateDefense.continueAttackInterval;
    }
}

public class ModelRoom : ModelBuilding
{
    private BuildingTypes type;
    private string roomID;

    public ModelRoom()
    {
        
    }

    public void Init(int playerId, string templateID,int buildingId,int roomId)
    {
        Col = buildingId;
        Row = roomId;
        roomID = templateID;
        // Spoils stay 0 for core and defense rooms; for any other room, type keeps the value it
        // already held.
        int spoils = 0;
        int room = int.Parse(templateID);
        if (ConstantFun.IsCoreRoom(room)) {
            type = BuildingTypes.RoomCore;
        } else if (ConstantFun.IsDefenseRoom(room)) {
            type = BuildingTypes.Defense;
        } else {
            spoils = CsvDoubleKeyManager.Instance.GetData<RoomDatas>(playerId, int.Parse(templateID)).gold;
        }
        TemplateRoom template = CsvManager.Instance.GetData<TemplateRoom>(templateID);
        base.Init(buildingId, roomId, type);
        InitBlockData(playerId, templateID, template.Path_01);
        (Core as ModelCoreRoom).InitSpoils(spoils);
    }

    public BuildingTypes RoomType
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public string RoomID
    {
        get
        {
            return roomID;
        }
    }
}
