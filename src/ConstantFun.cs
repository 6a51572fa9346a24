/*
 * Static helpers that classify integer IDs by numeric range, map shop item IDs to display names
 * and icon sprite names, gate military upgrades on the level manager's normal level, and turn
 * ';'-separated text into lines. Most range checks are int extension methods, so they can be
 * called as id.IsMissile() as well as ConstantFun.IsMissile(id).
 */
using System;
using UnityEngine;

public static class ConstantFun
{
	/// <summary>
	/// The range is half-open: 10000 is a normal room, 20000 is not, and 20000 starts the
	/// defense-room range.
	/// </summary>
	public static bool IsNormalRoom(this int intBulidID)
	{
		return intBulidID >= 10000 && intBulidID < 20000;
	}
	
	public static bool IsDefenseRoom(this int intBulidID)
	{
		return intBulidID >= 20000 && intBulidID < 30000;
	}
	
	public static bool IsMissile(this int intID)
	{
		return intID >= 40000 && intID < 50000;
	}
	
	/// <summary>
	/// Not an extension method, unlike its neighbours; 10000 also passes IsNormalRoom.
	/// </summary>
	public static bool IsCoreRoom(int intID)
	{
		return intID == 10000;
	}
	
	/// <summary>
	/// Covers 10020001 through 10029999 and starts exactly where the IsMilitary range ends, so no
	/// ID passes both.
	/// </summary>
	public static bool IsDefenseMilitary(this int intID)
	{
		return intID >= 10020001 && intID < 10030000;
	}
	
	public static bool IsMilitary(this int intID)
	{
		return intID >= 10010001 && intID < 10020001;
	}
	
	/// <summary>
	/// Compares against ShopItemID values in turn; any other ID yields an empty string rather than
	/// null.
	/// </summary>
	public static string GetItemName(int intID)
	{
		string result;
		if (intID == (int)ShopItemID.ShopItem_Diamond)
		{
			result = "钻石";
		}
		else if (intID == (int)ShopItemID.ShopItem_Money)
		{
			result = "金币";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stuff1)
		{
			result = "苹果";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stuff2)
		{
			result = "鱼";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stuff3)
		{
			result = "肉";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stamina)
		{
			result = "体力";
		}
		else if (intID == (int)ShopItemID.ShopItem_Bomb)
		{
			result = "炸弹";
		}
		else if (intID == (int)ShopItemID.ShopItem_IceBomb)
		{
			result = "冰冻炸弹";
		}
		else
		{
			result = string.Empty;
		}
		return result;
	}
	
	/// <summary>
	/// Uses the same ShopItemID cases as GetItemName, so the two stay paired; unknown IDs give an
	/// empty sprite name.
	/// </summary>
	public static string GetItemIcon(int intID)
	{
		string result;
		if (intID == (int)ShopItemID.ShopItem_Diamond)
		{
			result = "icon_13";
		}
		else if (intID == (int)ShopItemID.ShopItem_Money)
		{
			result = "icon_jinbi";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stuff1)
		{
			result = "icon_jinzhan";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stuff2)
		{
			result = "icon_yuancheng";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stuff3)
		{
			result = "icon_rou";
		}
		else if (intID == (int)ShopItemID.ShopItem_Stamina)
		{
			result = "icon_tili";
		}
		else if (intID == (int)ShopItemID.ShopItem_Bomb)
		{
			result = "UI_Icon_Apple";
		}
		else if (intID == (int)ShopItemID.ShopItem_IceBomb)
		{
			result = "UI_Icon_Apple_bing";
		}
		else
		{
			result = string.Empty;
		}
		return result;
	}
	
	/// <summary>
	/// With GetNormalAcLevel returning 6 this is false, and from 7 upward it is true.
	/// </summary>
	public static bool CanUpgradeMilitary()
	{
		return ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() >= 7;
	}
	
	/// <summary>
	/// Inclusive on both ends: 60001, 60002 and 60003 only.
	/// </summary>
	public static bool IsProp(this int intID)
	{
		return intID >= 60001 && intID <= 60003;
	}
	
	/// <summary>
	/// Empty segments are kept, so "a;;b" becomes "a", "", "b" on three lines, and there is no
	/// trailing newline. A null input throws at Split.
	/// </summary>
	public static string SplitLine(string strText)
	{
		string text = string.Empty;
		string[] array = strText.Split(new char[]
		{
			';'
		});
		for (int i = 0; i < array.Length; i++)
		{
			string str = array[i];
			text += str;
			if (i < array.Length - 1)
			{
				text += "\n";
			}
		}
		return text;
	}
}
