/// <summary>
/// One bullet type, keyed by Id (a unit's attribute or a defence's bulletType). The first six fields
/// are DataManager's columns in order; resID, promoteAngle, Damage2 and RecoveryTime are read after them.
/// </summary>
public class TemplateBullet
{
    // Columns parsed by DataManager.InitBullet, in order.
    public string Id;
    public string Name;
    public float RangeBlockCount;   // splash radius
    public int Damage;              // splash damage
    public int Missile;
    public float Speed;             // flying speed

    // Further columns, read after DataManager's.
    public string resID;            // prefab name under Bullet/Prefab/
    public int promoteAngle;
    public int Damage2;             // attack speed slowed by, in percent
    public float RecoveryTime;      // seconds a slow or a paralysis lasts
}
