/*
 * Turns on as many of the three star objects as the count gives, in order, and turns off the rest.
 */
using UnityEngine;

public class BattleStatisticStar : MonoBehaviour
{
    public GameObject[] winStars;

    public void SetCount(int star)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < star)
            {
                winStars[i].SetActive(true);
            }
            else
            {
                winStars[i].SetActive(false);
            }
        }
    }
}
