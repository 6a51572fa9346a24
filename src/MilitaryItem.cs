using UnityEngine;

/// <summary>
/// One troop or missile row of the castle editor's inventory list; count holds the number typed in.
/// </summary>
public class MilitaryItem : MonoBehaviour
{
    public UILabel count;
}
