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
}
