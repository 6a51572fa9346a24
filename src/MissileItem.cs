using UnityEngine;

/// <summary>
/// A missile button of the attack-item table: the level's free count on the count label, the bought
/// stock (PlayerPrefs under the missile id) on its own label.
/// </summary>
public class MissileItem : AttackItem
{
    public UILabel lblPayCount;

    public void Init(int id, int count, string icon)
    {
        Init(id, count, icon, false);
    }

    public void SetPayCount(int count)
    {
        lblPayCount.text = count.ToString();
    }
}
