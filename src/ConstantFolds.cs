/// <summary>
/// Resource folder path prefixes for building, military, missile, bullet, magic and UI prefabs,
/// each ending in a slash.
/// </summary>
public class ConstantFolds
{
	public const string BuildingFolder = "Building/Prefab/";
    public const string ArmyFolder = "Military/Prefab/";
    public const string MissileFolder = "Missile/Prefab/";
    public const string BulletFolder = "Bullet/Prefab/";
    public const string MagicFolder = "Magic/prefab/";
    public const string UIFolder = "UserInterface/Prefab/";
}
