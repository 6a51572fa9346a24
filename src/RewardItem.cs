using UnityEngine;

/// <summary>
/// One reward of the battle result's item grid: its icon and count.
/// </summary>
public class RewardItem : MonoBehaviour
{
	public UISprite spicon;
	public UILabel lbcount;

	public void Init(string icon, int count)
	{
		spicon.spriteName = icon;
		lbcount.text = count.ToString();
	}
}
