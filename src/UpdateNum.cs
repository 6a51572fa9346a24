using UnityEngine;

/// <summary>
/// A counter shown on its label.
/// </summary>
public class UpdateNum : MonoBehaviour
{
    public void Init(int count)
    {
        SetCount(count);
    }

    public void SetCount(int count)
    {
        GetComponentInChildren<UILabel>().text = count.ToString();
    }
}
