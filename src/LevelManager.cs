/*
 * Tracks level progress in PlayerPrefs. passMapLevel reads and raises the highest passed level,
 * stored under a separate key for the normal and the difficult mode according to
 * UILevelWindow.IsGeneral(). PassLevel advances it from CurrentLevel, and UnlockCondition checks a
 * castle map's CsvManager row against stored counts and star totals.
 */
using UnityEngine;

/// <summary>
/// 通关信息管理
///正常：prefab_level_normal
///困难：prefab_level_difficult
/// </summary>
public class LevelManager : ToolSingleton<LevelManager>
{

    private int currentLevel;//当前打开的地图

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The PlayerPrefs key used depends on the mode at the moment of the call.
    /// </summary>
    public int passMapLevel
    {
        get
        {
            if (UILevelWindow.IsGeneral())
            {
                return PlayerPrefs.GetInt("AC_Small_Level", 0);
            }
            return PlayerPrefs.GetInt("Difficult_Level", 0);
        }
        // The setter writes only when the value exceeds the stored one, so progress cannot go
        // down; setting 3 over a stored 5 does nothing.
        set
        {
            if (UILevelWindow.IsGeneral())
            {
                // 正常的难度
                if (value > PlayerPrefs.GetInt("AC_Small_Level", 0))
                {
                    PlayerPrefs.SetInt("AC_Small_Level", value);
                }
            }
            else
            {
                //  困难类型的难度
                if (value > PlayerPrefs.GetInt("Difficult_Level", 0))
                {
                    PlayerPrefs.SetInt("Difficult_Level", value);
                }
            }

        }
    }

    public int GetNormalAcLevel()
    {
        return PlayerPrefs.GetInt("AC_Small_Level", 0);
    }

    public int CurrentLevel
    {
        get { return currentLevel; }
        set { currentLevel = value; }
    }

    //有多少关
    private int _levelMax = 79;
    /// <summary>
    /// _levelMax bounds PassLevel: finishing a level at or above it does not advance progress.
    /// </summary>
    public int GetMaxLevel()
    {
        return this._levelMax;
    }

    /// <summary>
    /// 通关
    /// </summary>
    public void PassLevel()
    {
        // Progress moves only when the finished level is at or beyond the stored one: with 5
        // stored, clearing level 5 stores 6, while replaying level 3 changes nothing.
        if (CurrentLevel >= passMapLevel && CurrentLevel < _levelMax)
        {
            if (!UILevelWindow.IsGeneral() && CurrentLevel < PlayerPrefs.GetInt("AC_Small_Level", 0))
            {
                passMapLevel = CurrentLevel + 1;
            }
            else
            {
                passMapLevel = CurrentLevel + 1;
            }
        }
    }

    /// <summary>
    /// 判断是否达成解锁关卡的条件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool UnlockCondition(int id)
    {
        // GetData returns null when no map row has this id text; CsvManager must already hold the
        // TemplateCastleMap table.
        TemplateCastleMap castleMap = CsvManager.Instance.GetData<TemplateCastleMap>(id.ToString());
        if (castleMap == null)
        {
            return false;
        }
        //存不存在前一关的配置
        if (castleMap.NeedGalaxyCastleCount != string.Empty)
        {
            // NeedGalaxyCastleCount has the form key;count: for "3;2" the map unlocks only when
            // PlayerPrefs "3level" is at least 2, a missing entry counting as 1.
            string[] str = castleMap.NeedGalaxyCastleCount.Split(';');
            if (int.Parse(str[1]) > PlayerPrefs.GetInt(str[0] + "level", 1))
            {
                return false;
            }
        }

        if (castleMap.unlockAch != string.Empty)
        {
            int star = 0;
            // Sums the stars stored under the keys "0" through the passed level inclusive, using
            // the mode-dependent passMapLevel; the total must reach unlockAch, e.g. 1 + 3 + 2 = 6
            // stars meets an unlockAch of 6.
            for (int index = 0; index <= ToolSingleton<LevelManager>.Instance.passMapLevel; index++)
            {
                star += PlayerPrefs.GetInt(index.ToString(), 0);
            }
            if (star < int.Parse(castleMap.unlockAch))
            {
                return false;
            }
        }
        return true;
    }
}
