/*
 * Shared definitions for the game: identifiers for windows, scenes, layers, unit states, shop
 * items, events and buildings, plus a few small types and interfaces used by the UI, battle, Spine
 * animation and asset code. None of it holds logic. Enums with explicit numbers must keep those
 * numbers, because they tie into tables, bit masks or registrations. Implicitly numbered enums
 * take their values from declaration order, so inserting or reordering members changes the
 * integers behind them. LoadingStr.Name is the only shared mutable state.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LoadingStr
{
    /// <summary>
    /// Static and mutable, so any code can set it, and it stays null until something does.
    /// </summary>
    public static string Name;
}

/// <summary>
/// A default GridItemInfo has type Defense, the first GridItemType member, and a null mod.
/// </summary>
public struct GridItemInfo
{
    public GridItemType type;
    public Core.MVC.Model mod;
}

public enum GridDirection
{
    LEFT,
    RIGHT,
}

public enum WindowID
{
    /// <summary>
    /// First member, so it is value 0 and the value of any uninitialized WindowID.
    /// </summary>
    WindowID_Invaild,
    WindowID_Loading,
    WindowID_Level,
    WindowID_Game,
    WindowID_Pause,
    WindowID_Result,
    WindowID_MainMenu,
    WindowID_TopBar,
    WindowID_MessageBox,
    WindowID_Shop,
    WindowID_Set,
    WindowID_Preview,
    WindowID_PreviewEnd,
    WindowID_Unlock,
    WindowID_MilitaryUpgrade,
    WindowID_MoneyExchange,
    WindowID_DiamondExchange,
    WindowID_StaminaExchange,
    WindowID_Activity,
    WindowID_LevelLock,
    WindowID_ActivityResult,
    WindowID_Lottery,
    WindowID_FirstRecharge,
    WindowID_VipPanel,
    /// <summary>
    /// Guidance1 to Guidance15 are consecutive values, so an offset from Guidance1 reaches the
    /// others, e.g. WindowID_Guidance1 + 4 is WindowID_Guidance5.
    /// </summary>
    WindowID_Guidance1,
    WindowID_Guidance2,
    WindowID_Guidance3,
    WindowID_Guidance4,
    WindowID_Guidance5,
    WindowID_Guidance6,
    WindowID_Guidance7,
    WindowID_Guidance8,
    WindowID_Guidance9,
    WindowID_Guidance10,
    WindowID_Guidance11,
    WindowID_Guidance12,
    WindowID_Guidance13,
    WindowID_Guidance14,
    WindowID_Guidance15,
    WindowID_UIShowPrizes,
    WindowID_Service,
    WindowID_About,
    WindowID_UIAchievements,
    WindowID_Strategy,
    WindowID_Study,
    WindowID_UIGameOver,
}

public enum SceneNames
{
    SceneBattlePre,
    SceneBattlefield,
    SceneCastleEdit,
    SceneLevel,
    ScenePreview,
    SceneActivity,
}

public enum Tags
{
    Room,
    Defense,
}

public enum GridItemType
{
    Defense,
    CastleCore,
    CastleWall,
    CastleGround,
    Worrior,
}

/// <summary>
/// Apart from Default, each value is a single bit, so members can be OR'd into one mask; Military |
/// Missile is 1024 + 4096 = 5120.
/// </summary>
public enum Layers
{
    Default         = 0,
    /// <summary>
    /// 32 is bit 5, a single bit like the others but outside the 1 &lt;&lt; 10 to 1 &lt;&lt; 18
    /// span the rest use.
    /// </summary>
    UI              = 32,

    Military        = 1 << 10,
    DefensMilitary  = 1 << 11,
    Missile         = 1 << 12,

    Ground          = 1 << 13,
    Defens          = 1 << 14,
    RoomCore        = 1 << 15,
    RoomWall        = 1 << 16,
    Obstacle        = 1 << 17,
    Ceiling         = 1 << 18,
}

public enum StateEnum
{
    State_Gravity,
    State_Fall,
    State_Move,
    State_Attack,
    State_Search,
    State_GameOver,
    State_Die,
    State_Repel,
    State_StopMove,
}

public enum UnitDirection
{
    /// <summary>
    /// The values are signs, so casting to int gives -1 or 1, usable as a multiplier for horizontal
    /// amounts.
    /// </summary>
    Left = -1,
    Right = 1,
}

public enum UnitAnimStates
{
    drop,
    move,
    attack,
    die,
    win,
    idle,
}

public enum UnitEvents
{
    Die,            //单位死亡
    GetAttack,      //单位受伤
    Repel,          //单位受击退
    SubAttackSpeed, //单位被攻击减速
    StopMove,       //停止移动
    AddAttack,      //单位被攻击加速
}

public enum PropFunction
{
    /// <summary>
    /// Numbering starts at 1, so 0, the default of an unset field, matches no member.
    /// </summary>
    PF_Blood_Return     = 1,     //吸血效果
    PF_Add_Attack       = 2,     //加攻击
    PF_Attack_Building  = 3,     //增加对建筑物伤害
}

public enum RoomIDs
{
    /// <summary>
    /// Values are explicit, so declaration order does not matter; ArrowTower at 20000 is
    /// numerically below AbstacleWall at 20080 even though it is declared later.
    /// </summary>
    BuildingBase        = 10000,//建筑物
    CrystalCollection   = 10002,
    GoldCollection      = 10003,//金钱建筑
    //防御建筑
    AbstacleWall        = 20080,//城墙
    AbstacleCeiling     = 20090,

    ArrowTower          = 20000,//箭塔
    CannonTower         = 20100,//加农炮塔
}

/// <summary>
/// Values fall into the ranges the inline comments name: 4xxxx items, 5xxxx rewards with stamina at
/// 55xxx, and 6xxxx arms.
/// </summary>
public enum ShopItemID
{
    // itme
    ShopItem_Bomb               = 40000,
    ShopItem_IceBomb            = 40001,
    // reward
    ShopItem_Diamond            = 50000,
    ShopItem_Money              = 50001,
    ShopItem_Stuff1             = 50002,
    ShopItem_Stuff2             = 50003,
    ShopItem_Stuff3             = 50004,
    ShopItem_Gift               = 50005,
    ShopItem_MaxStamina         = 55000,
    ShopItem_Stamina            = 55001,
    // Arms     
    ShopItem_Yuanbing           = 60000,
}

public enum RangeIndicatorType
{
    RIT_None,
    RIT_Round,
    RIT_Cone,
    RIT_RectLeft,
    RIT_RectRight,
    RIT_Empty
}

public enum SourceTypes
{
    Crystal,
    Gold
}

public enum MouseState
{
    /// <summary>
    /// None is declared last, so it is 4, and default(MouseState) is Click, not None.
    /// </summary>
    Click,      // 单击
    LongPress,  // 长按
    Drag,       // 拖动
    Guide,      // 引导
    None,
}

public enum MoneyType
{
    /// <summary>
    /// MT_None is 0, so an unset MoneyType reads as no currency.
    /// </summary>
    MT_None     = 0,
    MT_Rmb      = 1,
    MT_Diamond  = 2,
}

public enum TIME_DESTORY
{
	DESTORY,
	ALWAY,
	COUNT,
}

public enum TIME_TYPE
{
	REAL,
	GAME,
}


public enum MilitaryEvents
{
    CreateUnit,     // 创建单位
    CreateMissile,  // 创建导弹
    CreateMagic,    // 创建魔法
}

public enum UISound
{
    UI_Button_Click,
    UI_Click_Enter,
    UI_Close_Panel,
    UI_Military_Upgrade,
}

public enum RewardType
{
    /// <summary>
    /// RT_Begin takes 0, so the real reward kinds run from RT_Diamond at 1 to RT_Stamina at 5.
    /// </summary>
    RT_Begin,
    RT_Diamond,
    RT_Item,
    RT_Stuff,
    RT_Glod,
    RT_Stamina,
}

internal enum InventoryEvents
{
    UseInventory,   
    UseMissile, 
}

public enum UnlockType
{
    /// <summary>
    /// UT_Begin takes 0, so UT_Military is 1 and UT_Item is 2.
    /// </summary>
    UT_Begin,
    UT_Military,
    UT_Item,
}

internal enum RecordEvents
{
    SpoilsGoldChange,
    SpoilsCrystalChange,
    SelfGoldChange,
    SelfCrystalChange,
}

public enum UIWindowType
{
    Normal, // 每次打开都在上一次的窗口之前打开
    Fixed,  // 每次打开都不会改变上次窗口的位置
    PopUp,  // 作为弹出窗口参与窗口管理
}

public enum UIWindowShowMode
{
    DoNothing,      // 啥也不做，仅打开此窗口
    HideOther,      // 隐藏其他窗口
    NeedBack,       // 添加返回事件
    NoNeedBack,     // 去除返回事件
}

public enum UIWindowColliderMode
{
    None,               // 没有碰撞
    Normal,             // 正常碰撞
    WithBg,             // 带有背景遮罩的碰撞
}

interface IWindowAnimation
{
    /// <summary>
    /// Completion is reported through the onComplete callback passed in, not through a return
    /// value.
    /// </summary>
    void EnterAnimation(EventDelegate.Callback onComplete);

    void QuitAnimation(EventDelegate.Callback onComplete);

    void ResetAnimation();
}

public enum SocketEvents
{
    /// <summary>
    /// These start at 901, so they never share a value with the implicit 0 to 43 of EventTypes.
    /// </summary>
    SOCKET_CONNECT = 901,
    SOCKET_CLOSE = 902,
    SOCKET_ERROR = 903,
    SOCKET_DATA = 904
}

/// <summary>
/// Global events on NotifyManager. ChangeAttackID keeps 106, the number CtrAttackIDChange registers.
/// </summary>
public enum EventTypes
{
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, 0 to 43 here, so inserting or
    /// reordering one shifts every later value; if implicit values ever reached 106 they would
    /// share ChangeAttackID's number.
    /// </summary>
    ActivityGuidance,
    AttackBoss,
    AttackItemClear,
    CameraMoveToFarthest,
    CameraMoveToLeft,
    CameraMoveToRight,
    ChangeSceneBegin,
    ChangeSceneFinish,
    ClickMouse,
    CoreDestory,
    DiamondChange,
    EndGame,
    EnterActivity,
    EnterLevel,
    ExitGame,
    GoldUpdate,
    GuideMouse,
    InventoryExhausted,
    LoadCastle,
    LongPress,
    MagicAttack,
    MilitaryDie,
    MilitaryUpgrade,
    MilitaryUpgradeSucceed,
    MissileExplode,
    MouseStateChange,
    ReturnMap,
    SelectMilitary,
    ShowGameResult,
    SpoilsChange,
    StaminaExchange,
    StartGame,
    TimeOut,
    UnitAttack,
    UnitAttackUnit,
    UnitBeAttacked,
    UnitBeRepel,
    UnitByRangeDamage,
    UnitFleeFinish,
    UnitMilitaryFlee,
    UnitPunchAttack,
    UnitStartTalk,
    UnitStopMove,
    UnitSubAttackSpeed,
    ChangeAttackID = 106,
}

public enum EditorEvents
{
    CameraMove,
    ClickBuildingIcon,
    EditClear,
    EditDeleteBuiding,
    EditDragBuiding,
    EditDragEnd,
    EditInventoryNum,
    EditSave,
    EditSelectBuiding,
}

public enum BlockEvents
{
    BeDestory,
    BeFrozen,
    Collapse,
    GetAttack,
}

public enum EditBuildingEvents
{
    DestroyBuilding,
    SelectBuiding,
    UpdateGridPos,
}

public enum EditEvents
{
    CreateBuilding,
    SaveResult,
}

public enum BuildingEvents
{
    Collapse,
}

/// <summary>
/// Numbers come from the edit-room table's type column; 1, the core, ends a battle when destroyed.
/// A room that sets no type is an ordinary room, 0.
/// </summary>
public enum BuildingTypes
{
    Military = 0,
    RoomCore = 1,
    Defense = 2,
    Abstacle = 3,
}

/// <summary>
/// Numbers are the first field of an achievement's condition, 1 to 7.
/// </summary>
public enum AchCondition
{
    ACondition_Null,
    ACondition_Building_Destory,
    ACondition_Military_Upgrade,
    ACondition_Bomb_UseCount,
    ACondition_Normal_AllStarCount,
    ACondition_Difficult_AllStarCount,
    ACondition_Appoint_Normal_StarCount,
    ACondition_Appoint_Difficult_StarCount,
}

/// <summary>
/// Level indexes with scene rules of their own.
/// </summary>
public enum SceneID
{
    SceneID_Child_01_01 = 0,
}

// -------------------------------------------
// Spine
// -------------------------------------------
namespace Spine
{
    public enum AttachmentType
    {
        region, boundingbox, mesh, skinnedmesh,
    }

    /// <summary>
    /// Unload takes System.Object, so the loader chooses the concrete texture type it stores on a
    /// page.
    /// </summary>
    public interface TextureLoader {
        void Load (AtlasPage page, string path);
        void Unload (System.Object texture);
    }

    public enum TextureWrap
    {
        MirroredRepeat, ClampToEdge, Repeat
    }

    /// <summary>
    /// In Spine, events keyed between lastTime and time are appended to firedEvents, and alpha
    /// blends the timeline's values into the current pose.
    /// </summary>
    public interface Timeline {
        /// <summary>Applies this timeline to the skeleton pose.</summary>
        void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
    }
}

// -------------------------------------------
// IO
// -------------------------------------------
namespace IO
{
    public enum Endianness
    {
        LittleEndian, BigEndian
    }
}

namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// The values are signs: Reverse is -1, Forward is 1, and Toggle sits between them at 0.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// The values match Direction's, so DisableAfterReverse equals (int)Direction.Reverse, and
        /// a condition can be compared with a play direction by casting both to int.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}

namespace Core.Asset
{
    interface IAssetManager
    {
        /// <summary>
        /// The asset is delivered through callback rather than returned, so retrieval can finish
        /// after the call returns.
        /// </summary>
        void GetAsset(string assetName, System.Action<UnityEngine.Object> callback);
        void SaveAsset(string assetName, UnityEngine.Object asset);
        bool HasAsset(string assetName);
    }
}
