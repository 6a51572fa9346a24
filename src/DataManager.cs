/*
 * Loads every config table at startup. Start runs a coroutine that fetches the csv asset bundle
 * from the APK assets path, turns each CsvData asset's bytes into a LumenWorks CsvReader, and
 * picks one Init method by the asset's name. Each Init method reads its rows by position into
 * template objects and registers the finished table with CsvManager (string id keys) or
 * CsvDoubleKeyManager (two int keys). Only after all assets are processed does it set LoadFinish
 * and call ManagerMain.LoadConfigFinish, so before that point the tables are not registered yet. A
 * parse error in any row throws out of the coroutine and stops the load there.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using LumenWorks.Framework.IO.Csv;

public class DataManager : ToolSingleton<DataManager>
{
    /// <summary>
    /// Android-style jar URL into the APK's assets folder, built from Application.dataPath; the
    /// bundle is expected at AssetPath + "csv.assetbundle".
    /// </summary>
    public static readonly string AssetPath = "jar:file://" + Application.dataPath + "!/assets/";
    /// <summary>
    /// Set true only at the end of LoadMainGameObject, after every table is registered; nothing
    /// here resets it.
    /// </summary>
    public static bool LoadFinish = false;

    private void Start()
    {

        // Loading starts from Start, so the tables appear some frames after the scene starts, once
        // the WWW request completes.
        StartCoroutine(LoadMainGameObject(DataManager.AssetPath));
    }

    /// <summary>
    /// loads the main game object.
    /// </summary>
    /// <returns>The main game object.</returns>
    /// <param name="url">URL.</param>
    private IEnumerator LoadMainGameObject(string url)
    {

        string bundlePath = url + "csv.assetbundle";
        WWW www = new WWW(bundlePath);
        // Yielding the WWW suspends the coroutine until the download finishes.
        yield return www;
        // LoadAll with a type returns only CsvData assets; each asset's name decides which table
        // it fills.
        UnityEngine.Object[] obj = www.assetBundle.LoadAll(typeof(CsvData));
        for (int i = 0; i < obj.Length; i++)
        {
            UnityEngine.Object o = obj[i];
            CsvData data = o as CsvData;
            // Each asset's raw data bytes become the stream that the CSV parser reads.
            MemoryStream stream = new MemoryStream(data.data);
            if (stream == null)
            {
                Debug.LogWarning("covert csv failed");
                continue;
            }
            // Decodes with Encoding.Default unless a byte order mark at the start indicates
            // another encoding, because detection is switched on.
            StreamReader reader = new StreamReader(stream, Encoding.Default, true);
            TextReader dt = reader;
            if (dt == null)
            {
                Debug.LogWarning("text reader is null");
                continue;
            }
            // The second argument marks the first record as a header row, so ReadNextRecord starts
            // at the first data row and csv[0] is the first column.
            CsvReader csvReader = new CsvReader(dt, true);
            if (csvReader == null)
            {
                Debug.LogWarning("CsvReader is null");
                continue;
            }
            switch (o.name)
            {
                case "TemplateBullet":
                    InitBullet(csvReader);
                    break;
                case "TemplateCastleMap":
                    InitCastleMap(csvReader);
                    break;
                case "TemplateRoom":
                    InitNormalRoom(csvReader);
                    break;
                case "TemplateDefense":
                    InitDefense(csvReader);
                    break;
                case "TemplateMissile":
                    InitMissile(csvReader);
                    break;
                case "TemplateEditRoom":
                    InitEditRoom(csvReader);
                    break;
                case "TemplateMoney":
                    InitMoney(csvReader);
                    break;
                case "TemplateShop":
                    InitShop(csvReader);
                    break;
                case "RoomsData":
                    InitRoomsData(csvReader);
                    break;
                case "TemplateAchievement":
                    InitAchievement(csvReader);
                    break;
                case "EffectProp":
                    InitEffectProp(csvReader);
                    break;
                case "FirstRechargeConfig":
                    InitFirstRecharge(csvReader);
                    break;
                case "TemplateMilitary":
                    InitMilitary(csvReader);
                    break;
            }
            // Logged for every CsvData asset, including names that match no case above and so are
            // not read.
            Debug.Log("DataManager: loaded " + o.name);
        }

        // Unload(false) frees the bundle but keeps the CsvData objects already loaded from it; the
        // WWW is disposed afterwards.
        www.assetBundle.Unload(false);
        www.Dispose();
        LoadFinish = true;
        // Runs once, after the loop, so the callback sees every table already registered.
        ManagerMain.LoadConfigFinish();
    }
#region 炮弹配置
    /// <summary>
    /// Columns are consumed by position through i++, so the CSV column order must match the
    /// assignment order exactly; a missing or extra column shifts every later field. Id must be
    /// unique, because Dictionary.Add throws on a repeated key.
    /// </summary>
    private void InitBullet(CsvReader csv)
    {
        int fieldCount = csv.FieldCount;
        string[] headers = csv.GetFieldHeaders();
        Dictionary<string, TemplateBullet> bullets = new Dictionary<string, TemplateBullet>();
        // ReadNextRecord returns false after the last data row; a file with only a header still
        // registers an empty table.
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateBullet data = new TemplateBullet();

            data.Id = csv[i++];
            data.Name = csv[i++];
            // Float columns parse with the invariant culture so a value like 1.5 reads the same
            // under any device locale; int columns use int.Parse's default culture.
            data.RangeBlockCount = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.Damage = int.Parse(csv[i++]);
            data.Missile = int.Parse(csv[i++]);
            data.Speed = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.resID = csv[i++];
            // Trailing optional columns go through empty2number, so an empty cell becomes 0
            // instead of failing int.Parse or float.Parse.
            data.promoteAngle = int.Parse(empty2number(csv[i++]));
            data.Damage2 = int.Parse(empty2number(csv[i++]));
            data.RecoveryTime = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);

            bullets.Add(data.Id, data);

        }
        // Registration happens only after the whole file is read; if any row throws, nothing is
        // registered for this type.
        CsvManager.Instance.Register<TemplateBullet>(bullets);
        bullets = null;
    }
#endregion

    #region 城堡地图配置
    /// <summary>
    /// Same positional scheme as the bullet table. Many columns stay raw strings:
    /// LevelManager.UnlockCondition, for example, splits NeedGalaxyCastleCount and parses unlockAch
    /// itself.
    /// </summary>
    private void InitCastleMap(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateCastleMap> castleMaps = new Dictionary<string, TemplateCastleMap>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateCastleMap data = new TemplateCastleMap();

            data.Id = csv[i++];
            // Level, Middle_d, GalaxyCastleIndex, TargetRoom and coreId must be non-empty
            // integers; unlike MapHp and the last six columns they do not pass through
            // empty2number.
            data.Level = int.Parse(csv[i++]);
            data.RandomId = csv[i++];
            data.End_h = csv[i++];
            data.Start_h = csv[i++];
            data.End_b = csv[i++];
            data.Start_b = csv[i++];
            data.Middle_d = int.Parse(csv[i++]);
            data.Start_xy = csv[i++];
            data.End_xy = csv[i++];
            data.Middle_xy = csv[i++];
            data.Army = csv[i++];
            data.Is_Talent = csv[i++];
            data.Army_Num = csv[i++];
            data.UnlockLevel = csv[i++];
            data.Difficulty = csv[i++];
            data.NeedGalaxyCastleCount = csv[i++];
            data.unlockAch = csv[i++];
            data.GalaxyCastleIndex = int.Parse(csv[i++]);
            data.TargetRoom = int.Parse(csv[i++]);
            data.Date = csv[i++];
            data.MapHp = int.Parse(empty2number(csv[i++]));
            data.strRoomsId = csv[i++];
            data.strRoomsPosX = csv[i++];
            data.strRoomsPosY = csv[i++];
            data.coreId = int.Parse(csv[i++]);
            data.starReward1 = csv[i++];
            data.starReward2 = csv[i++];
            data.starReward3 = csv[i++];
            data.winReward = csv[i++];
            data.roomMilitarys = csv[i++];
            data.castleProps = csv[i++];
            data.missileCount = csv[i++];
            data.sealMilitary = csv[i++];
            data.Strategy = int.Parse(empty2number(csv[i++]));
            data.CostStamina = int.Parse(empty2number(csv[i++]));
            data.GetStaminaByWin = int.Parse(empty2number(csv[i++]));
            data.DelayRound = int.Parse(empty2number(csv[i++]));
            data.RoomType = int.Parse(empty2number(csv[i++]));
            data.Limit = int.Parse(empty2number(csv[i++]));

            // Keyed by the Id string. LevelManager looks maps up with the level number's
            // ToString(), so a map is found there only when its Id equals that text, e.g. "12" for
            // 12.
            castleMaps.Add(data.Id, data);
        }
        CsvManager.Instance.Register<TemplateCastleMap>(castleMaps);
        castleMaps = null;
    }
    #endregion

    #region 房间配置  
    /// <summary>
    /// Reads three string columns per room into a table keyed by Id; nothing is parsed, so no cell
    /// can fail here.
    /// </summary>
    private void InitNormalRoom(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateRoom> normalRooms = new Dictionary<string, TemplateRoom>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateRoom data = new TemplateRoom();

            data.Id = csv[i++];
            data.Type = csv[i++];
            data.Path_01 = csv[i++];

            normalRooms.Add(data.Id, data);

        }
        CsvManager.Instance.Register<TemplateRoom>(normalRooms);
        normalRooms = null;
    }
    #endregion

    #region 防御塔配置
    /// <summary>
    /// maxLevel is read as a float; the last five columns may be empty and then become 0, while
    /// Cost, Damage and Level must be filled.
    /// </summary>
    private void InitDefense(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateDefense> defenses = new Dictionary<string, TemplateDefense>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateDefense data = new TemplateDefense();

            data.Id = csv[i++];
            data.Type = csv[i++];
            data.Path_01 = csv[i++];
            data.Cost = int.Parse(csv[i++]);
            data.Damage = int.Parse(csv[i++]);
            data.Level = int.Parse(csv[i++]);
            data.maxLevel = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.missileItemNumber = int.Parse(empty2number(csv[i++]));
            data.seek = int.Parse(empty2number(csv[i++]));
            data._height = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.min_distince = int.Parse(empty2number(csv[i++]));
            data.continueAttackInterval = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);

            defenses.Add(data.Id, data);

        }
        CsvManager.Instance.Register<TemplateDefense>(defenses);

        defenses = null;
    }
    #endregion

    #region 导弹配置
    /// <summary>
    /// Columns up to strName are required, with Angle the only float among them; the five columns
    /// after it become 0 when empty.
    /// </summary>
    private void InitMissile(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateMissile> missiles = new Dictionary<string, TemplateMissile>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateMissile data = new TemplateMissile();
            data.Id = csv[i++];
            data.Type = csv[i++];
            data.Temp_type = int.Parse(csv[i++]);
            data.Distance = int.Parse(csv[i++]);
            data.Hit_target = csv[i++];
            data.Demage_num = int.Parse(csv[i++]);
            data.Demage_range = int.Parse(csv[i++]);
            data.Speed = int.Parse(csv[i++]);
            data.Speed_type = csv[i++];
            data.Angle = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.MissileKind = int.Parse(csv[i++]);
            data.picturePath = csv[i++];
            data.strName = csv[i++];
            data.attackEffect = int.Parse(empty2number(csv[i++]));
            data.missileBomb = int.Parse(empty2number(csv[i++]));
            data.effectTime = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.ExplodeWidth = int.Parse(empty2number(csv[i++]));
            data.ExplodeHeight = int.Parse(empty2number(csv[i++]));
            missiles.Add(data.Id, data);
        }
        CsvManager.Instance.Register<TemplateMissile>(missiles);
        missiles = null;
    }
    #endregion

    #region 编辑房间
    /// <summary>
    /// Every numeric column here is required; an empty cell makes int.Parse throw.
    /// </summary>
    private void InitEditRoom(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateEditRoom> editRooms = new Dictionary<string, TemplateEditRoom>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateEditRoom data = new TemplateEditRoom();

            data.Id = csv[i++];
            data.Name = csv[i++];
            data.Type = csv[i++];
            data.RoomWidth = int.Parse(csv[i++]);
            data.RoomHeight = int.Parse(csv[i++]);
            data.Cost = int.Parse(csv[i++]);
            data.EditType = csv[i++];
            data.model = csv[i++];
            data.tipID = csv[i++];
            data.type = int.Parse(csv[i++]);

            editRooms.Add(data.Id, data);

            
        }
        CsvManager.Instance.Register<TemplateEditRoom>(editRooms);
        editRooms = null;

    }
    #endregion

    #region 金币传说配置

    /// <summary>
    /// Only Num is parsed; the rest, including the needType/need pairs, stay as strings.
    /// </summary>
    private void InitMoney(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateMoney> cashes = new Dictionary<string, TemplateMoney>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateMoney data = new TemplateMoney();

            data.Id = csv[i++];
            data.Num = int.Parse(csv[i++]);
            data.Promotion_type = csv[i++];
            data.Prop = csv[i++];
            data.Action = csv[i++];
            data.Param_1 = csv[i++];
            data.Quality = csv[i++];
            data.Unlock_level = csv[i++];
            data.needType1 = csv[i++];
            data.need1 = csv[i++];
            data.needType2 = csv[i++];
            data.need2 = csv[i++];
            data.needType3 = csv[i++];
            data.need3 = csv[i++];

            cashes.Add(data.Id, data);
        }
        CsvManager.Instance.Register<TemplateMoney>(cashes);
        cashes = null;
    }
    #endregion

    #region 商店
    /// <summary>
    /// Sort and _MoneyType are the only parsed columns; rows are keyed by the ID field.
    /// </summary>
    private void InitShop(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<string, TemplateShop> shops = new Dictionary<string, TemplateShop>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateShop data = new TemplateShop();

            data.ID = csv[i++];
            data.Type = csv[i++];
            data.ShopType = csv[i++];
            data.Sort = int.Parse(csv[i++]);
            data.Item = csv[i++];
            data.icb_id = csv[i++];
            data.spriteName = csv[i++];
            data._PrefabName = csv[i++];
            data._MoneyType = int.Parse(csv[i++]);
            data._buy = csv[i++];
            data._btying = csv[i++];

            shops.Add(data.ID, data);
        }
        CsvManager.Instance.Register<TemplateShop>(shops);
        shops = null;
    }
    #endregion

    #region 静态房间
    /// <summary>
    /// Builds a two-level table with outer key roomDoodadID and inner key designID. For rows
    /// (roomDoodadID 7, designID 1) and (7, 2), roomsDatas[7] holds both, and
    /// CsvDoubleKeyManager.GetData&lt;RoomDatas&gt;(7, 2) returns the second.
    /// </summary>
    private void InitRoomsData(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<int, Dictionary<int,RoomDatas>> roomsDatas = new Dictionary<int, Dictionary<int,RoomDatas>>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            RoomDatas data = new RoomDatas();
            // roomDoodadID, designID, roomDoodadType, itemType, itemScale and the four HP columns
            // are required integers.
            data.roomDoodadID = int.Parse(csv[i++]);
            data.designID = int.Parse(csv[i++]);
            data.roomDoodadType = int.Parse(csv[i++]);
            data.roomType = int.Parse(empty2number(csv[i++]));
            data.posX = int.Parse(empty2number(csv[i++]));
            // posY and height stay strings, while posX and width are parsed, with an empty cell
            // giving 0.
            data.posY = csv[i++];
            data.width = int.Parse(empty2number(csv[i++]));
            data.height = csv[i++];
            data.itemType = int.Parse(csv[i++]);
            data.itemValue = csv[i++];
            data.itemScale = int.Parse(csv[i++]);
            data.hp = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.gold = int.Parse(empty2number(csv[i++]));
            data.bulletType = int.Parse(empty2number(csv[i++]));
            data.HP = int.Parse(csv[i++]);
            data.HP_Top = int.Parse(csv[i++]);
            data.HP_Bottom = int.Parse(csv[i++]);
            data.HP_Ground = int.Parse(csv[i++]);
            data.Defence = int.Parse(empty2number(csv[i++]));
            data.IcoName = csv[i++];
            data.WallName = csv[i++];
            data.GroundName = csv[i++];
            data.defLevel = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            // The inner dictionary is created on the first row for each roomDoodadID; a repeated
            // designID within one roomDoodadID throws from Add.
            if (!roomsDatas.ContainsKey(data.roomDoodadID))
            {
                roomsDatas.Add(data.roomDoodadID, new Dictionary<int, RoomDatas>());	
            }
            roomsDatas[data.roomDoodadID].Add(data.designID, data);
        }
        // The manager stores this same dictionary object as the table.
        CsvDoubleKeyManager.Instance.Register<RoomDatas>(roomsDatas);
    }
    #endregion

    /// <summary>
    /// Maps exactly the empty string to "0" and returns anything else unchanged, so a
    /// whitespace-only cell still reaches the parser as it is.
    /// </summary>
    private string empty2number(string str)
    {
        string res;
        if (str == String.Empty) res = "0"; else res = str;
        return res;
    }

    #region target
    /// <summary>
    /// Groups achievements by Level, then by Id: rows (Id 3, Level 1) and (Id 4, Level 1) both land
    /// in temps[1], and GetData&lt;TemplateAchievement&gt;(1, 4) finds the second.
    /// </summary>
    private void InitAchievement(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<int, Dictionary<int, TemplateAchievement>> temps = new Dictionary<int, Dictionary<int, TemplateAchievement>>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateAchievement data = new TemplateAchievement();
            data.Id = int.Parse(csv[i++]);
            data.Level = int.Parse(csv[i++]);
            data.Name = csv[i++];
            data.Discript = csv[i++];
            data.Reward = csv[i++];
            data.condition = csv[i++];
            if (!temps.ContainsKey(data.Level))
            {
                temps.Add(data.Level, new Dictionary<int, TemplateAchievement>());
            }
            // Each Level/Id pair may appear only once in the file, because Add throws on a
            // repeated inner key.
            temps[data.Level].Add(data.Id, data);
        }
        CsvDoubleKeyManager.Instance.Register<TemplateAchievement>(temps);
    }
    #endregion

    #region EFFECT_PROP
    /// <summary>
    /// Outer key DamageType, inner key DamageId, and the pair must be unique across the file. Many
    /// middle columns stay strings, and every numeric column from DamageNum onward accepts an empty
    /// cell as 0.
    /// </summary>
    private void InitEffectProp(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<int, Dictionary<int, EffectProp>> temps = new Dictionary<int, Dictionary<int, EffectProp>>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            EffectProp data = new EffectProp();
            // DamageType, DamageId, IsPercent, AttributeNum, LastTime and SpawnFrequency are
            // required and must be filled.
            data.DamageType = int.Parse(csv[i++]);
            data.DamageSubType = csv[i++];
            data.DamageId = int.Parse(csv[i++]);
            data.EffectId = csv[i++];
            data.EffectName = csv[i++];
            data.AttributeId = csv[i++];
            data.AttributeName = csv[i++];
            data.IsPercent = int.Parse(csv[i++]);
            data.AttributeNum = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.LastTime = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.SpawnFrequency = int.Parse(csv[i++]);
            data.TowerIdList = csv[i++];
            data.DamageNum = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.EffectIcon = csv[i++];
            data.EffectTips = csv[i++];
            data.goldCount = csv[i++];
            data.cdTime = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.closeEffect = csv[i++];
            data.propName = csv[i++];
            data.effectType = int.Parse(empty2number(csv[i++]));
            data.upgradeTips = csv[i++];
            data.costItems = csv[i++];
            data.showTime = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.value = int.Parse(empty2number(csv[i++]));
            data.buildingDamage = int.Parse(empty2number(csv[i++]));
            data.percent = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            if (!temps.ContainsKey(data.DamageType))
            {
                temps.Add(data.DamageType, new Dictionary<int, EffectProp>());
            }
            temps[data.DamageType].Add(data.DamageId, data);
        }
        CsvDoubleKeyManager.Instance.Register<EffectProp>(temps);
    }
    #endregion

    #region FirstRechargeConfig
    /// <summary>
    /// Outer key LabelID; the inner key is ProductKey parsed to int, so ProductKey must hold
    /// integer text even though it is stored as a string.
    /// </summary>
    private void InitFirstRecharge(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<int, Dictionary<int, FirstRechargeConfig>> temps = new Dictionary<int, Dictionary<int, FirstRechargeConfig>>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            FirstRechargeConfig data = new FirstRechargeConfig();
            // ProductIndex, LabelID, Price and count must be non-empty integers.
            data.ProductIndex = int.Parse(csv[i++]);
            data.LabelID = int.Parse(csv[i++]);
            data.ProductKey = csv[i++];
            data.ProductName = csv[i++];
            data.Price = int.Parse(csv[i++]);
            data.icon = csv[i++];
            data.count = int.Parse(csv[i++]);
            if (!temps.ContainsKey(data.LabelID))
            {
                temps.Add(data.LabelID, new Dictionary<int, FirstRechargeConfig>());
            }
            // A second product with the same LabelID and ProductKey throws here, and so does a
            // ProductKey that is not an integer.
            temps[data.LabelID].Add(int.Parse(data.ProductKey), data);
        }
        CsvDoubleKeyManager.Instance.Register<FirstRechargeConfig>(temps);
    }
    #endregion

    #region TemplateMilitary
    /// <summary>
    /// Outer key Type, inner key Part, so each Type/Part pair may appear once. Columns not wrapped
    /// in empty2number must be filled; GoldCost through MilitaryID, and Defense, Stuff, StuffCount,
    /// CostDiamond and UnLockLevel, become 0 when empty.
    /// </summary>
    private void InitMilitary(CsvReader csv)
    {
        string[] fields = csv.GetFieldHeaders();
        Dictionary<int, Dictionary<int, TemplateMilitary>> temps = new Dictionary<int, Dictionary<int, TemplateMilitary>>();
        while (csv.ReadNextRecord())
        {
            int i = 0;
            TemplateMilitary data = new TemplateMilitary();
            data.Order = int.Parse(csv[i++]);
            data.Name = csv[i++];
            data.Type = int.Parse(csv[i++]);
            data.Part = int.Parse(csv[i++]);
            data.Describe = csv[i++];
            // Reward, Star, GoldReward, _atkRange, _speed and _atkCD are floats read with the
            // invariant culture.
            data.Reward = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.EXPName = csv[i++];
            data.EXPType = int.Parse(csv[i++]);
            data.MissionID = int.Parse(csv[i++]);
            data.Level = int.Parse(csv[i++]);
            data.Num = int.Parse(csv[i++]);
            data.Star = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.GoldReward = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.Item = csv[i++];
            data.StarIndex = int.Parse(csv[i++]);
            data.IconID = csv[i++];
            data.GoldCost = int.Parse(empty2number(csv[i++]));
            data.DimondReward = int.Parse(empty2number(csv[i++]));
            data.TitleID = int.Parse(empty2number(csv[i++]));
            data.MilitaryID = int.Parse(empty2number(csv[i++]));
            data._modelNamel = csv[i++];
            data.Attack = int.Parse(csv[i++]);
            data._maxAtkYL = int.Parse(csv[i++]);
            data._atkRange = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data._maxHp = int.Parse(csv[i++]);
            data._speed = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data._atkCD = float.Parse(csv[i++], CultureInfo.InvariantCulture);
            data.Defense = int.Parse(empty2number(csv[i++]));
            data._attribute = csv[i++];
            data.Stuff = int.Parse(empty2number(csv[i++]));
            data.StuffCount = int.Parse(empty2number(csv[i++]));
            data.CostDiamond = float.Parse(empty2number(csv[i++]), CultureInfo.InvariantCulture);
            data.UnLockLevel = int.Parse(empty2number(csv[i++]));
            data.kind = csv[i++];
            // The inner dictionary is created on the first row for each Type.
            if (!temps.ContainsKey(data.Type))
            {
                temps.Add(data.Type, new Dictionary<int, TemplateMilitary>());
            }
            temps[data.Type].Add(data.Part, data);
        }
        CsvDoubleKeyManager.Instance.Register<TemplateMilitary>(temps);
    }
    #endregion
}
