/*
 * One shop slot. Init writes the price and count strings into labels, and GetMoney and
 * GetItemCount later parse those same label texts back to ints, so a click uses whatever Init
 * displayed.
 */
using System;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
	public UILabel lblCount;

	public UISprite texIcon;

	public UISprite moneyIcon;

	public UILabel moneyText;

	public GameObject selectForm;

	public UILabel privilege;

	private MoneyType type;

	private int m_nItemID;

	public virtual void Init(string frmIcon, MoneyType type, string money, string itemCount, int itemId, string privilgeStr)
	{
		// Only the currency icon depends on the money type; every type other than MT_Rmb shares
		// the second sprite.
		if (type == MoneyType.MT_Rmb)
		{
			this.moneyIcon.spriteName = "icon_26";
		}
		else
		{
			this.moneyIcon.spriteName = "icon_13";
		}
		this.moneyText.text = money;
		this.lblCount.text = itemCount;
		this.texIcon.spriteName = frmIcon;
		this.lblCount.gameObject.SetActive(itemId != 50005);
		this.type = type;
		this.m_nItemID = itemId;
		this.selectForm.SetActive(false);
		this.privilege.text = privilgeStr;
		// The privilege label shows for any string except exactly "1"; privilgeStr must not be
		// null, or Equals throws.
		this.privilege.gameObject.SetActive(!privilgeStr.Equals("1"));
	}

	public MoneyType GetMoneyType()
	{
		return this.type;
	}

	public int GetMoney()
	{
		// int.Parse throws FormatException when the label holds anything but an integer, such as
		// an empty price.
		return int.Parse(this.moneyText.text);
	}

	public int GetItemId()
	{
		return this.m_nItemID;
	}

	public int GetItemCount()
	{
		return int.Parse(this.lblCount.text);
	}

	public void Selected(bool status)
	{
		this.selectForm.SetActive(status);
	}
}
