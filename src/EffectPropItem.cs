using UnityEngine;

/// <summary>
/// A prop button of the attack-item table: the free uses on the count label, the gold price of the
/// next use once they are spent, and a cooldown mask that empties over the prop's cd time.
/// </summary>
public class EffectPropItem : AttackItem
{
    public UILabel lblGold;
    public UISprite cdMask;
    private float cdTime;
    private float cdLeft;

    public void Init(int id, int count, string icon)
    {
        Init(id, count, icon, false);
        lblGold.gameObject.SetActive(false);
        cdLeft = 0f;
        cdMask.fillAmount = 0f;
    }

    public void SetGold(int gold)
    {
        lblGold.text = gold.ToString();
        lblGold.gameObject.SetActive(true);
    }

    public void SetCDTime(float cd)
    {
        cdTime = cd;
        cdLeft = cd;
    }

    void Update()
    {
        if (cdLeft <= 0f)
        {
            return;
        }
        cdLeft -= Time.deltaTime;
        cdMask.fillAmount = cdLeft > 0f ? cdLeft / cdTime : 0f;
    }
}
