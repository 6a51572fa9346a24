using UnityEngine;

/// <summary>
/// A slot of the attack-item table (AttackItemTable): an AttackSelect that also gives its count and
/// reports a press (tooltip) and a release (with its id), which the guidance copies listen to.
/// </summary>
public class AttackItem : AttackSelect
{
    private System.Action tooltip;
    private System.Action<int> release;

    public int GetCount()
    {
        return count;
    }

    public void AddTooltipAc(System.Action run)
    {
        tooltip = run;
    }

    public void AddReleaseAc(System.Action<int> run)
    {
        release = run;
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (null != tooltip)
            {
                tooltip();
            }
        }
        else if (null != release)
        {
            release(GetId());
        }
    }
}
