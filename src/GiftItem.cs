/*
 * Shows one gift entry by setting its icon sprite and count text.
 */
using UnityEngine;
using Core.MVC;

public class GiftItem : MonoBehaviour
{
	public UISprite spicon;
	public UILabel lbcount;
	
	public void Init(string icon,string count)
	{
		spicon.spriteName = icon;
		lbcount.text = count;
	}
}
