/*
 * Tab button of the shop window. Init copies one TemplateShop row into fields and labels, and
 * UIShop reads them back through the getters when the tab is clicked, to lay out the slots and the
 * explain text.
 */
using UnityEngine;

public class ShopTab : MonoBehaviour
{
	public UILabel lblCount;

	public UISprite texIcon;

	public GameObject selectedFrame;

	private int m_nID;

	private string _PrefabName;

	private MoneyType _MoneyType;

	private string _buy;

	private string m_Price;

	public void Init(TemplateShop Cfg, bool bSelected)
	{
		this.m_nID = int.Parse(Cfg.ID);
		// The badge shows the PlayerPrefs int stored under the row ID string, or 0 if none is
		// saved; UpdateCount re-reads the same key after purchases.
		this.lblCount.text = PlayerPrefs.GetInt(Cfg.ID).ToString();
		this.selectedFrame.SetActive(bSelected);
		this.texIcon.spriteName = Cfg.spriteName;
		this._PrefabName = Cfg._PrefabName;
		this._MoneyType = (MoneyType)Cfg._MoneyType;
		this.lblCount.gameObject.SetActive(this.m_nID != 50005);
		this._buy = Cfg._buy;
		// Kept as one ';'-separated string; UIShop splits it and hands one entry to each slot.
		this.m_Price = Cfg._btying;
	}

	public void UpdateCount()
	{
		this.lblCount.text = PlayerPrefs.GetInt(this.m_nID.ToString()).ToString();
	}

	public void Selected(bool status)
	{
		this.selectedFrame.SetActive(status);
	}

	public int GetID()
	{
		return this.m_nID;
	}

	public string GetPrefabName()
	{
		return this._PrefabName;
	}

	public string GetSprite()
	{
		return this.texIcon.spriteName;
	}

	public MoneyType GetMoneyType()
	{
		return this._MoneyType;
	}

	public string GetBuy()
	{
		return this._buy;
	}

	public string GetBuyPrice()
	{
		return this.m_Price;
	}
}
