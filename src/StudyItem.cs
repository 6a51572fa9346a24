/*
 * List entry showing an ID, a level text and an icon. Its flag child is shown by UpdateFlag only
 * when held items cover the next level's cost. Init must run before UpdateFlag, because Init
 * locates the flag.
 */
using System;
using UnityEngine;

public class StudyItem : MonoBehaviour
{
	public UILabel lblCount;

	public UISprite texIcon;

	public GameObject selectedFrame;

	private GameObject flag;

	private int m_nID;

	public void Init(int id, string level, string icon, bool bSelected)
	{
		this.m_nID = id;
		this.lblCount.text = level;
		this.selectedFrame.SetActive(bSelected);
		this.texIcon.spriteName = icon;
		this.flag = GameUtility.FindDeepChild(base.gameObject, "flag").gameObject;
	}

	public void Selected(bool status)
	{
		this.selectedFrame.SetActive(status);
	}

	public int GetID()
	{
		return this.m_nID;
	}

	public void SetLevel(string level)
	{
		this.lblCount.text = level;
	}

	public void UpdateFlag()
	{
		this.flag.SetActive(false);
		// The level defaults to 1 when nothing is saved. Once it reaches the number of EffectProp
		// rows for this ID, there is no next level and the flag stays hidden.
		int level = PlayerPrefs.GetInt(this.m_nID.ToString(), 1);
		int count = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(this.m_nID).Count;
		if (level >= count)
		{
			return;
		}
		EffectProp data = CsvDoubleKeyManager.Instance.GetData<EffectProp>(this.m_nID, level);
		float sum = 0f;
		// costItems alternates item key and needed amount, so entries must come in pairs. Each
		// shortfall is weighted by the exchange ratio at index key minus 50001. Example: "50002;3"
		// with 1 held adds 2 times the ratio at index 1.
		string[] array = data.costItems.Split(new char[]
		{
			';'
		});
		int i = 0;
		int length = array.Length;
		while (i < length)
		{
			int need = int.Parse(array[i + 1]);
			int have = PlayerPrefs.GetInt(array[i], 0);
			if (need > have)
			{
				sum += (need - have) * StuffExchange.Instance().getFloat(int.Parse(array[i]) - 50001, "ratio");
			}
			i += 2;
		}
		if (sum <= 0f)
		{
			this.flag.SetActive(true);
		}
	}
}
