/// <summary>
/// One defence building (20000-29999), keyed by Id. The first six fields are DataManager's columns in
/// order; the others are read after them.
/// </summary>
public class TemplateDefense
{
    // Columns parsed by DataManager.InitDefense, in order.
    public string Id;
    public string Type;
    public string Path_01;          // prefab name under Building/Prefab/
    public int Cost;                // money needed to build
    public int Damage;
    public int Level;

    // Further columns, read after DataManager's.
    public float maxLevel;          // handed to the defence core as its attack interval
    public int missileItemNumber;   // handed to the defence core as the resources needed
    public int seek;                // range indicator shape, 1-5
    public float _height;           // indicator height
    public int min_distince;        // nearest distance a mortar fires at
    public float continueAttackInterval;
}
