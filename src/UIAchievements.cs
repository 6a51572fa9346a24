/*
 * Builds every achievement row once when the window wakes and refreshes their progress each time
 * it is shown. A claim click becomes PlayerPrefs writes plus bus events, and the level window's
 * achievement flag is then refreshed if that window exists.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;

/// <summary>
/// Achievement list: one AchvItem row per achievement of groups 1-3. A finished row's button pays its
/// "type;id;count" rewards into PlayerPrefs[id] and marks it claimed under "Ach"+id.
/// </summary>
public class UIAchievements : UIBaseWindow
{
	public GameObject itemPrefab;
	private UIGrid grid;
	private List<AchvItem> items;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_UIAchievements;
		base.InitWindowOnAwake();
		InitWindowData();
		grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Scroll View/Grid");
		items = new List<AchvItem>();
		for (int group = 1; group < 4; group++)
		{
			foreach (var pair in CsvDoubleKeyManager.Instance.GetDataByType<TemplateAchievement>(group))
			{
				GameObject go = NGUITools.AddChild(grid.gameObject, itemPrefab);
				go.name = "Achv" + pair.Value.Id;
				AchvItem item = go.GetComponent<AchvItem>();
				item.Init(pair.Value);
				// The row's index in items is passed with the click, so GetReward can find the row
				// directly.
				UIBtnListener.Get(item.btnGet).SetClickListener(GetReward, items.Count);
				items.Add(item);
			}
		}
		UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "Close").gameObject).onClick = delegate(GameObject go) {
			UIManager.GetInstance().HideWindow(windowID);
		};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		windowData.WindowType = UIWindowType.PopUp;
		windowData.WindowShowMode = UIWindowShowMode.DoNothing;
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
		foreach (AchvItem item in items)
		{
			item.UpdateProgressBar();
		}
		grid.Reposition();
	}

	private void GetReward(GameObject go, int index)
	{
		AchvItem item = items[index];
		string[] rewards = item.info.Split(';');
		// Reads the info string in triples. The guard drops a trailing incomplete triple, and the
		// first field of each triple is not used. Example: "1;50000;20" adds 20 to
		// PlayerPrefs["50000"].
		for (int i = 0; i + 2 < rewards.Length; i += 3)
		{
			int id = int.Parse(rewards[i + 1]);
			int count = int.Parse(rewards[i + 2]);
			PlayerPrefs.SetInt(id.ToString(), PlayerPrefs.GetInt(id.ToString(), 0) + count);
			if (id == 50000)
			{
				// Passing an object[] fills the params array directly, so handlers get args[0] =
				// count and args[2] = id.
				NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[] { count, true, id, count });
			}
			else
			{
				NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
			}
		}
		PlayerPrefs.SetInt("Ach" + item.ID, 1);
		item.UpdateProgressBar();
		grid.Reposition();
		// The as cast yields null when no level window is returned, and then the flag update is
		// skipped.
		UILevelWindow level = UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Level) as UILevelWindow;
		if (level != null)
		{
			level.UpdateAchievementFlag();
		}
	}
}
