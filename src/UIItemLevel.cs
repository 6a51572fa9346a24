using UnityEngine;
using Core;
using Core.MVC;


/// <summary>
/// Handles one level button: Level sets how it looks, and OnLevelItemClick decides whether entering
/// is allowed.
/// </summary>
public class UIItemLevel : MonoBehaviour
{
    public UILabel LevelLabel;
    public UISprite LockSprite;
    public GameObject[] starArray;
    public GameObject vip;
    public GameObject Unlock;

    int m_level;//关卡
    public int Level
    {
        get
        {
            return m_level;
        }
        set
        {
            m_level = value;
            // A level is open when its zero-based index is at most passMapLevel. For example,
            // passMapLevel 4 opens indices 0 to 4, labelled 1 to 5.
            if (ToolSingleton<LevelManager>.Instance.passMapLevel >= value)
            {
                LevelLabel.gameObject.SetActive(true);
                LockSprite.gameObject.SetActive(false);
                LevelLabel.text = (value + 1).ToString();

                // Stars are read from PlayerPrefs under the plain index for general levels and
                // under 2000 plus the index otherwise, e.g. index 3 uses key "3" or "2003".
                int saveLevel;
                if (UILevelWindow.IsGeneral())
                    saveLevel = m_level;
                else
                    saveLevel = 2000 + m_level;
                int count = PlayerPrefs.GetInt(saveLevel.ToString(), 0);
                SetCount(count);
                vip.SetActive(false);

                // Unlock is optional, and Unity's null check skips it when unassigned.
                if (Unlock)
                    Unlock.SetActive(false);
            }
            else
            {
                LevelLabel.gameObject.SetActive(false);
                LockSprite.gameObject.SetActive(true);
                // The star row is hidden through the parent of starArray[0], so that element must
                // be assigned even for locked levels.
                starArray[0].transform.parent.gameObject.SetActive(false);
                vip.SetActive(false);

                if (Unlock)
                    Unlock.SetActive(UILevelWindow.IsGeneral());
            }
        }
    }

    public void OnLevelItemClick()
    {
        // CurrentLevel is set before any check, so even a refused click changes it.
        ToolSingleton<LevelManager>.Instance.CurrentLevel = m_level;
        if (ToolSingleton<LevelManager>.Instance.passMapLevel < m_level)
        {
            ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Button_Click);
            // A level two or more steps past passMapLevel gets the previous-level message; the
            // level right after passMapLevel gets the not-unlocked message.
            if (ToolSingleton<LevelManager>.Instance.passMapLevel < m_level - 1)
            {
                UIManager.GetInstance().ShowMessageBox("前一关尚未通关", "取消", delegate(GameObject go)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
            else
            {
                UIManager.GetInstance().ShowMessageBox("本关尚未解锁，请选择其他关卡", "取消", delegate(GameObject go)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
            }
            return;
        }

        if (!UILevelWindow.IsGeneral())
        {
            // Non-general levels are also capped by GetNormalAcLevel, and the message shows that
            // cap as a one-based number.
            int acLevel = ToolSingleton<LevelManager>.Instance.GetNormalAcLevel();
            if (m_level > acLevel)
            {
                UIManager.GetInstance().ShowMessageBox(string.Format("普通关第{0}关通过后才可继续", acLevel + 1), "取消", delegate(GameObject go)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
                return;
            }
        }

        int levelId = m_level;
        int AcLevelId;
        if (UILevelWindow.IsGeneral())
        {
            AcLevelId = 1000;
        }
        else
        {
            AcLevelId = 2000;
        }
        // The event id is the index plus 1000 for general levels or plus 2000 otherwise, e.g.
        // index 3 becomes 1003 or 2003.
        levelId += AcLevelId;
        // Only the frontier level, equal to passMapLevel, checks UnlockCondition. If that fails,
        // the lock window opens with levelId instead of entering.
        if (ToolSingleton<LevelManager>.Instance.passMapLevel == m_level &&
            ToolSingleton<LevelManager>.Instance.UnlockCondition(levelId) == false)
        {
            ShowWindowData data = new ShowWindowData();
            data.objUserData = levelId;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_LevelLock, data);
            return;
        }

        ToolSingleton<ManagerSound>.Instance.PlaySound(UISound.UI_Click_Enter);
        NotifyManager.RaiseEvent(EventTypes.EnterLevel, levelId);
    }

    //显示获得的星数
    //count 获得的星数
    public void SetCount(int count)
    {
        starArray[0].transform.parent.gameObject.SetActive(true);
        // Always covers exactly three stars, so starArray needs at least three entries; a count of
        // 3 or more lights all of them, and 0 or less lights none.
        for (int i = 0; i < 3; i++)
        {
            if (i < count)
            {
                starArray[i].SetActive(true);
            }
            else
            {
                starArray[i].SetActive(false);
            }
        }
    }
}
