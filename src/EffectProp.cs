/// <summary>
/// Troop upgrade requirements and their before and after effects; updateWay and afterSpeed are held
/// as strings.
/// </summary>
public class EffectProp
{
    public int star;//兵种升级星级
    public string name;//兵种名
    public int houserequire;//需求大本营等级要求
    public string nametower;//需求防御塔名
    public string namearmory;//需求兵工厂名
    public string towerrequire;//对应防御塔等级要求
    public string condition;//战斗力要求
    public int addEffect;//增加的效果
    public float beforehurt;//整改前造成的防御建筑的伤害
    public float afterhurt;//整改后造成的防御建筑的伤害
    public int beforedefence;//整改前对英雄兵种的防御力
    public string namearmy;//对应的兵种名称
    public float beforeSpeed;//整改前的移动速度
    public string updateWay;//升级方式：1和0的表达
    public string afterSpeed;//整改后的移动速度

    // Columns parsed by DataManager.InitEffectProp, in order (keys: DamageType = prop id, DamageId = level).
    public int DamageType;
    public string DamageSubType;
    public int DamageId;
    public string EffectId;
    public string EffectName;       // display name
    public string AttributeId;
    public string AttributeName;
    public int IsPercent;
    public float AttributeNum;
    public float LastTime;
    public int SpawnFrequency;
    public string TowerIdList;
    public float DamageNum;
    public string EffectIcon;       // icon sprite name
    public string EffectTips;       // description

    // Further columns, read after DataManager's.
    public string goldCount;        // gold price per paid use "p1;p2;..." ("" or "0" = not for sale)
    public float cdTime;            // cooldown after a use (also the spell's time)
    public string closeEffect;      // "type;param": 1 heal per tick, 2 attack boost percent, 3 thrown hit with damage
    public string propName;         // prefab name under Magic/prefab/ (ViewMagic)
    public int effectType;
    public string upgradeTips;      // text shown below the level's description
    public string costItems;        // upgrade cost "itemId;count;..." (never empty)
    public float showTime;          // seconds between ticks (types 1, 2)
    public int value;               // number of ticks (types 1, 2)
    public int buildingDamage;      // radius of the hit (type 3)
    public float percent;           // seconds an attack boost lasts (type 2)
}
