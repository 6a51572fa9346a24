/*
 * List entry for one troop. It adds a stuff id to the base item and, in UpdateIcon, refreshes its
 * sprite, its lock marker and a ready marker that shows when stored gold and material cover the
 * next level's cost.
 */
using UnityEngine;

public class UpgradeItem : AttackSelect
{
    public UISprite img;
    public GameObject mIcon;

    private int _stuffId;
    public void Init(int id, int count, string icon, bool showFrame, int lockLevel, int stuffId)
    {
        // The base receives 0 in place of the stuff id, which this class keeps instead.
        base.Init(id, count, icon, showFrame, lockLevel, 0);
        _stuffId = stuffId;
    }

    public void UpdateIcon()
    {
        img.spriteName = StuffExchange.Instance().get(_stuffId - 50001, "attackIcon");
        int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary>(GetId()).Count;
        int savedLevel = PlayerPrefs.GetInt(GetId() + "level", 1);
        // The lookup uses the next level, capped at max. At max level the stored level is not
        // below maxLevel, so the marker stays hidden.
        int curLevel = savedLevel + 1;
        if (curLevel > maxLevel) curLevel = maxLevel;
        TemplateMilitary template = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary>(GetId(), curLevel);

        int stuffId = template.Stuff;
        int itemCount = template.StuffCount;
        int goldCount = template.GoldCost;

        mIcon.SetActive(false);

        int limitLevel = template.UnLockLevel;
        // The lock shows while GetNormalAcLevel()+1 is below the unlock level of the looked-up
        // template.
        objlock.SetActive((ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() + 1 < limitLevel));
        if (savedLevel < maxLevel && ToolSingleton<LevelManager>.Instance.GetNormalAcLevel()+1 >= limitLevel)
        {
            int hasGold = PlayerPrefs.GetInt(50001.ToString(), 0);
            int itemCountInPrefs = PlayerPrefs.GetInt(stuffId.ToString(), 0);

            // Shown only when both stored gold and stored material reach the template's costs.
            mIcon.SetActive(hasGold >= goldCount && itemCountInPrefs >= itemCount ? true : false);
        }
    }
}
