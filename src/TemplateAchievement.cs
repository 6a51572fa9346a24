/// <summary>
/// One achievement; achievetype 1 means cumulative, 0 means not.
/// </summary>
public class TemplateAchievement
{
    public int id; //唯一表示
    public int achievetype;//成就类型是累加型的还是非累加型的：1的话就是累加型，要在一定范围内才可以，0的话就是非累加的。
    public string title;//成就标题
    public string desc;//成就描述
    public string award;//成就奖励内容：：目前有奖章，物品，货币，（eg:level1,200,fruit|level2,400,apple）

    // Columns parsed by DataManager.InitAchievement, in order (keys: Level = group 1-3, Id).
    public int Id;
    public int Level;
    public string Name;
    public string Discript;
    public string Reward;           // "type;itemId;count" triples (up to 4)

    // Further columns, read after DataManager's.
    public string condition;        // "type;key;threshold", type = AchCondition 1-7
}
