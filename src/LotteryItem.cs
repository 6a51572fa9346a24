/*
 * Shows an icon and a level-scaled count; OnAwakeInit must run first to cache both components.
 */
using UnityEngine;

public class LotteryItem : UnityEngine.MonoBehaviour {

	private UISprite m_Icon;
	private UILabel m_Num;
	private float m_RateValue;
	
	private int m_BaseValue;
	
	public void OnAwakeInit()
	{
		m_Icon = gameObject.GetComponent<UISprite>();
		m_Num = gameObject.GetComponentInChildren<UILabel>();
	}
	
	public void Init(string iconName, int num, float rate)
	{
		m_Icon.spriteName = iconName;
		m_BaseValue = num;
		m_RateValue = rate;
	}
	
	public void UpdateCount()
	{
		// Base 10, rate 0.5, level 3 gives 10 * 4^0.5 = 20; the int cast truncates fractions.
		float value =  m_BaseValue * Mathf.Pow(ToolSingleton<LevelManager>.Instance.CurrentLevel+1, m_RateValue);
		m_Num.text = ((int)value).ToString();
	}
}
