/*
 * Represents one slot button: it holds an id and a count, shows them with an icon, a level label
 * and a lock, and passes its id to a single registered click handler. Clear sets the id to 0,
 * which callers treat as an empty slot.
 */
using UnityEngine;

public class AttackSelect : MonoBehaviour
{
    public UILabel lblCount;
    public UISprite texIcon;
    public GameObject backGround;
    public GameObject selected;
    public GameObject selectedFrame;
    public GameObject objlock;
    /// <summary>
    /// Only one handler is kept, because AddAction replaces any earlier one.
    /// </summary>
    private System.Action<int> click;
    private int selfId;
    protected int count;
    private UILabel levelText;//等级标签

    void Awake()
    {
        if (levelText == null)
        {
            // The level label is optional; when no "Level" child is found, Init skips it.
            levelText = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Level");
        }
    }

    public void Init(int id, int count, string icon, bool showFrame, int openLevelMilitary=0, int addCount=0)
    {
        selfId = id;
        this.count = count;
        // A positive addCount shows "count+addCount" in green; otherwise the plain count is shown
        // in white.
        if (addCount > 0)
        {
            lblCount.text = string.Format("{0}+{1}", count, addCount);
            lblCount.color = Color.green;
        }
        else
        {
            lblCount.text = count.ToString();
            lblCount.color = Color.white;
        }
        // The count label is hidden for a count of zero or less.
        lblCount.gameObject.SetActive(count>0);
        selectedFrame.SetActive(showFrame);
        texIcon.spriteName = icon;
        selected.SetActive(false);
        // The slot is locked when the normal level plus one is below openLevelMilitary; for
        // example, level 4 with 6 gives 5 < 6, so it is locked.
        objlock.SetActive(LevelManager.Instance.GetNormalAcLevel() + 1 < openLevelMilitary);

        if (levelText != null)
        {
            // The level is read from PlayerPrefs under the id followed by "level", defaulting to
            // 1.
            levelText.text = PlayerPrefs.GetInt(id.ToString() + "level", 1).ToString();
        }
    }

    public void UpdateCount(int count, int a)
    {
        lblCount.text = string.Format("{0}+{1}", count, a);
        lblCount.color = Color.green;
    }

    public void SetCount(int count)
    {
        this.count = count;
        // Unlike Init, this changes neither the label's color nor its visibility.
        lblCount.text = count.ToString();
    }

    public string GetIcon()
    {
        return texIcon.spriteName;
    }

    public void Selected(bool isSelected)
    {
        // selectedFrame is the highlight; selected is a separate marker set by SureSelect and read
        // by IsSelect.
        selectedFrame.SetActive(isSelected);
    }

    public void SureSelect()
    {
        selected.SetActive(true);
    }

    public void CancelSelect()
    {
        selected.SetActive(false);
    }

    public bool IsSelect()
    {
        return selected.activeSelf;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void OnClick()
    {
        if (null != click)
        {
            click(selfId);
        }
    }

    public void AddAction(System.Action<int> run)
    {
        click = run;
    }

    public int GetId()
    {
        return selfId;
    }

    public void SetId(int id)
    {
        selfId = id;
    }

    public void Clear()
    {
        selfId = 0;
        count = 0;
        lblCount.text = string.Empty;
        selectedFrame.SetActive(false);
        texIcon.spriteName = string.Empty;
    }

    //判断是否锁定
    public bool IsLock()
    {
        return objlock.activeSelf;
    }
}
