using UnityEngine;

/// <summary>
/// The battle's round countdown (Top/Countdown): counts whole seconds down from StartCount's value and
/// hides itself at zero.
/// </summary>
public class Countdown : MonoBehaviour
{
    private UILabel lblCount;
    private float leftTime;

    public void StartCount(int count)
    {
        if (lblCount == null)
        {
            lblCount = GetComponentInChildren<UILabel>();
        }
        leftTime = count;
        lblCount.text = count.ToString();
    }

    void Update()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0f)
        {
            gameObject.SetActive(false);
            return;
        }
        lblCount.text = Mathf.CeilToInt(leftTime).ToString();
    }
}
