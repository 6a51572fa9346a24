using UnityEngine;
using Core.MVC;

/// <summary>
/// The battle's targets (TopRight/GameTarget): destroy the core, destroy half of the buildings,
/// destroy them all; each one finished is a star. Its timer, started on the first placement, ends
/// the battle by raising TimeOut.
/// </summary>
public class UIGameTarget : MonoBehaviour
{
    public float limitTime = 180f;
    private ModelCastle castle;
    private GameObject[] finishMarks;
    private UILabel lblTime;
    private UILabel lblUnitLife;
    private int dieCount;
    private float leftTime;
    private bool isTiming;

    void Awake()
    {
        finishMarks = new GameObject[3];
        for (int i = 0; i < finishMarks.Length; i++)
        {
            finishMarks[i] = GameUtility.FindDeepChild(gameObject, "Target" + (i + 1) + "/finish").gameObject;
        }
        lblTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Time");
        lblUnitLife = GameUtility.FindDeepChild<UILabel>(gameObject, "UnitLife");
    }

    public void Init(ModelCastle castle)
    {
        this.castle = castle;
        isTiming = false;
        leftTime = limitTime;
        ShowTime();
        dieCount = 0;
        lblUnitLife.text = dieCount.ToString();
        UpdateCastleInfo();
    }

    public void BeginTimer()
    {
        isTiming = true;
    }

    void Update()
    {
        if (!isTiming)
        {
            return;
        }
        if (ManagerGameState.Instance.GameState == GameState.GS_Game_Over)
        {
            isTiming = false;
            return;
        }
        leftTime -= Time.deltaTime;
        if (leftTime <= 0f)
        {
            leftTime = 0f;
            isTiming = false;
            NotifyManager.RaiseEvent(EventTypes.TimeOut);
        }
        ShowTime();
    }

    private void ShowTime()
    {
        int seconds = Mathf.CeilToInt(leftTime);
        lblTime.text = string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// A building fell: the finish marks follow the castle's progress.
    /// </summary>
    public void UpdateCastleInfo()
    {
        for (int i = 0; i < finishMarks.Length; i++)
        {
            finishMarks[i].SetActive(IsFinish(i));
        }
    }

    /// <summary>
    /// A unit died: the label counts the units lost in this battle.
    /// </summary>
    public void UpdateUnitLifeCount(string unitId)
    {
        dieCount++;
        lblUnitLife.text = dieCount.ToString();
    }

    private bool IsFinish(int index)
    {
        switch (index)
        {
            case 0:
                return castle.IsCoreDestoryed;
            case 1:
                return castle.DestoryProgress >= 0.5f;
            default:
                return castle.DestoryProgress >= 1f;
        }
    }

    public int GetTargetFinishCount()
    {
        int count = 0;
        for (int i = 0; i < finishMarks.Length; i++)
        {
            if (IsFinish(i))
            {
                count++;
            }
        }
        return count;
    }
}
