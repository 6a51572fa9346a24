/*
 * Maps each WindowID to a prefab name string, alongside PrefabPath, a folder prefix. The names for
 * the activity, activity-result and first-recharge windows match the class names UIActivity,
 * UIActivityResult and UIFirstRecharge.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIResourceDefine
{
	/// <summary>
	/// Built once when the type is first used. Listing a WindowID twice makes Dictionary.Add throw
	/// and fails the type's initialization. An ID missing from the list has no name: the indexer
	/// throws KeyNotFoundException, while TryGetValue returns false.
	/// </summary>
	public static Dictionary<WindowID, string> WindowNameDictionary = new Dictionary<WindowID, string>()
	{
		{WindowID.WindowID_Loading,"UILoading"},
		{WindowID.WindowID_Level,"UILevelWindow"},
		{WindowID.WindowID_MainMenu,"UIMainMenu"},
		{WindowID.WindowID_TopBar,"UITopBar"},
		{WindowID.WindowID_MessageBox,"UIMessageBox"},
		{WindowID.WindowID_Game,"UIGame"},
		{WindowID.WindowID_Pause,"UIPause"},
		{WindowID.WindowID_Result,"UIResult"},
		{WindowID.WindowID_Shop,"UIShop"},
		{WindowID.WindowID_Set,"UISet"},
		{WindowID.WindowID_Preview,"UIPreview"},
		{WindowID.WindowID_PreviewEnd, "UIPreviewEnd"},
		{WindowID.WindowID_Unlock, "UIUnlock"},
		{WindowID.WindowID_MilitaryUpgrade, "UIMilitaryUpgrade"},
		{WindowID.WindowID_MoneyExchange, "UIMoneyExchange"},
		{WindowID.WindowID_DiamondExchange, "UIDiamondExchange"},
		{WindowID.WindowID_StaminaExchange, "UIExchangeStamina"},
		{WindowID.WindowID_Activity, "UIActivity"},
		{WindowID.WindowID_LevelLock, "UILevelLock"},
		{WindowID.WindowID_ActivityResult, "UIActivityResult"},
		{WindowID.WindowID_Lottery, "UILottery"},
		{WindowID.WindowID_FirstRecharge, "UIFirstRecharge"},
		{WindowID.WindowID_VipPanel, "UIVipPanel"},
		{WindowID.WindowID_Guidance1,"Guidance1"},
		{WindowID.WindowID_Guidance2,"UIGuidance2"},
		{WindowID.WindowID_Guidance3,"UIGuidance3"},
		{WindowID.WindowID_Guidance4,"UIGuidance4"},
		{WindowID.WindowID_Guidance5,"UIGuidance5"},
		{WindowID.WindowID_Guidance6,"UIGuidance6"},
		{WindowID.WindowID_Guidance7,"UIGuidance7"},
		{WindowID.WindowID_Guidance8,"UIGuidance8"},
		{WindowID.WindowID_Guidance9,"UIGuidance9"},
		{WindowID.WindowID_Guidance10,"UIGuidance10"},
		{WindowID.WindowID_Guidance11,"UIGuidance11"},
        {WindowID.WindowID_Guidance12,"UIGridance12"},
        {WindowID.WindowID_Guidance13,"UIGuidance13"},
		{WindowID.WindowID_Guidance14,"UIGuidance14"},
		{WindowID.WindowID_Guidance15,"UIGuidance15"},
		{WindowID.WindowID_UIShowPrizes,"UIShowPrizes"},
		{WindowID.WindowID_Service,"UIService"},
		{WindowID.WindowID_About,"UIAbout"},
        {WindowID.WindowID_UIAchievements,"UIAchievements"},
        {WindowID.WindowID_Strategy,"UIStrategy"},
        {WindowID.WindowID_UIGameOver,"UIGameOver"},
        {WindowID.WindowID_Study,"UIStudy"},
	};

	/// <summary>
	/// Ends with a slash, so a name from the dictionary can be appended directly to form a path
	/// under this folder.
	/// </summary>
	public static string PrefabPath = "UserInterface/Prefab/";
}
