/*
 * Runs the activity selection screen. UIActivity wires three type buttons with ids 70000, 71000
 * and 72000, and choosing one fills the grid's DifficultItem children from that type's
 * ActivityConfig rows. Each DifficultItem parses up to two lock conditions and shows stars read
 * from the PlayerPrefs key levelType + difficulty. On click it either shows the lock conditions,
 * or stores type and difficulty in ManagerGameState and raises EnterActivity with a map. A type
 * change slides the grid out and back in through one TweenPosition, coordinated by the
 * _onAnimation flag.
 */
using System;
using Core.MVC;
using UnityEngine;
using System.Collections.Generic;

public class DifficultItem : MonoBehaviour
{
	public GameObject[] _starArray;
	public GameObject _disableIcon;

	private int _levelType;

	private int _difficulyType;

	private bool _isUnLock;

	private string[] _condition1;

	private string[] _condition2;


	/// <summary>
	/// The condition strings are '&lt;'-separated triples of kind, value1 and value2. An empty
	/// string gives an empty array, a condition that is met.
	/// </summary>
	public void Init(int type, int difficulyType)
	{
		this._levelType = type;

		this._difficulyType = difficulyType;

		string condition1 = ActivityConfig.Instance().get(type, difficulyType, "lockCondition1");
		_condition1 = new string[0];
		if (condition1 != string.Empty)
		{
			_condition1 = condition1.Split('<');
		}

		string condition2 = ActivityConfig.Instance().get(type, difficulyType, "lockCondition2");
		_condition2 = new string[0];
		if (condition2 != string.Empty)
		{
			_condition2 = condition2.Split('<');
		}
		// This runs after both arrays are set, because UpdateInfo returns early while _condition1
		// is still null.
		UpdateInfo();
	}

	public void OnClick()
	{
		if (!_isUnLock)
		{
			// Both descriptions are joined even when the second is empty, which leaves trailing
			// blank lines under a single condition.
			UIManager.GetInstance().ShowMessageBox(ConditionDescription(_condition1) + "\n\n" + ConditionDescription(_condition2), "取消", (obj) =>
			{
				UIManager.GetInstance().CloseMessageBox();
			});
			return;
		}
		else
		{
			ToolSingleton<ManagerGameState>.Instance.TeamID = _levelType;
			ToolSingleton<ManagerGameState>.Instance.TeamLevel = _difficulyType;
			// A non-empty FightTeam takes precedence over the configured maps and is sent as the
			// map argument; otherwise a map is drawn at random.
			if (ToolSingleton<ManagerGameState>.Instance.FightTeam != string.Empty)
			{
				NotifyManager.RaiseEvent(EventTypes.EnterActivity, ToolSingleton<ManagerGameState>.Instance.FightTeam, _levelType, _difficulyType);
				return ;
			}

			// mapId lists maps separated by '<'. Random.Range with int arguments excludes the
			// maximum, so "a<b<c" gives index 0, 1 or 2, each equally likely.
			string[] mapArray = ActivityConfig.Instance().get(_levelType,_difficulyType,"mapId").Split('<');
			int ran = UnityEngine.Random.Range(0, mapArray.Length);
			Debug.Log(mapArray[ran]);
			NotifyManager.RaiseEvent(EventTypes.EnterActivity, mapArray[ran], _levelType, _difficulyType);		
		}
	}

	/// <summary>
	/// Shows the first count of three stars and hides the rest; above 3 shows all, zero or less
	/// hides all.
	/// </summary>
	private void SetCount(int count)
	{
		for (int i = 0; i < 3; i++)
		{
			if (i < count)
			{
				_starArray[i].SetActive(true);
			}
			else
			{
				_starArray[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// A condition with fewer than three parts is skipped and so counts as met; every condition
	/// that is present must pass.
	/// </summary>
	private bool UnLock()
	{
		if (_condition1.Length > 2)
		{
			if (!Condition(int.Parse(_condition1[0]), int.Parse(_condition1[1]), int.Parse(_condition1[2])))
			{
				return false;
			}
		}

		if (_condition2.Length > 2)
		{
			if (!Condition(int.Parse(_condition2[0]), int.Parse(_condition2[1]), int.Parse(_condition2[2])))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Kind 1 needs at least value2 stars under key _levelType + value1: level type 70000, value1 2
	/// and value2 3 read key "70002" and fail below 3. Kind 2 needs GetNormalAcLevel() + 1000 to
	/// reach value1, so 1005 needs level 5. Any other kind passes.
	/// </summary>
	bool Condition(int type, int value1, int value2)
	{
		if (type == 1)
		{
			int count = PlayerPrefs.GetInt((_levelType + value1).ToString(), 0);
			if (count < value2)
			{
				return false;
			}
		}

		if (type == 2)
		{
			if (ToolSingleton<LevelManager>.Instance.GetNormalAcLevel() + 1000 < value1)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Kind 2 displays value1 - 1000 + 1, so 1005 reads as 6. An empty array gives an empty string.
	/// </summary>
	private string ConditionDescription(string[] condition)
	{
		if (condition.Length == 0)
		{
			return string.Empty;
		}

		string des = string.Empty;

		if (int.Parse(condition[0]) == 1)
		{
			des = "1.需要" + condition[2] + "星通关[32CD32]" + ActivityConfig.Instance().get(_levelType, int.Parse(condition[1]), "explain");
		}

		if (int.Parse(condition[0]) == 2)
		{
			des += "[ffffff]2.需要通关第[32CD32] " + (int.Parse(condition[1]) - 1000 + 1).ToString() + "普通关";
		}

		return des;
	}

	public void UpdateInfo()
	{
		if (_condition1 == null)
		{
			return ;
		}

		// GetReward in UIActivityResult writes the best star count to this same key, so the stars
		// reflect the best finish at this difficulty.
		int count = PlayerPrefs.GetInt((_levelType + _difficulyType).ToString(),0);

		SetCount(count);

		_isUnLock = UnLock();

		_disableIcon.SetActive(!_isUnLock);

	}

	public int LevelType
	{
		get { return _levelType; }
	}

	public int DifficultyType
	{
		get { return _difficulyType; }
	}
}


public class UIActivity : UIBaseWindow
{
	private TypeItem _jinZhan;

	private TypeItem _yuanCheng;

	private TypeItem _fangYu;

	private UIGrid _difficultyItemGrid;

	private UILabel _staminaCount;

	private UpdateNum _gold;

	private UpdateNum _diamond;

	private UpdateNum _stamina;

	/// <summary>
	/// Kept between showings, so the window reopens on the last chosen type; starts at 70000.
	/// </summary>
	private int _curAcType;

	private List<TypeItem> _typeItemList;

	private TweenPosition _gridTween;

	/// <summary>
	/// Set to 1 while the grid slides out after a type change. AnimationFinsh then clears it and
	/// plays forward, so the forward finish does not restart the cycle.
	/// </summary>
	private int _onAnimation;

	#region 初始化


	public override void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		RegisterReturnLogic(ReturnLogic);

		InitWindowData();

		windowID = WindowID.WindowID_Activity;


        _typeItemList = new List<TypeItem>();

		_jinZhan = GameUtility.FindDeepChild<TypeItem>(gameObject, "SelectLevel/JinZhan");

		_jinZhan.Init(70000);
		UIBtnListener item1Listener = UIBtnListener.Get(_jinZhan.gameObject);
		item1Listener.SetClickListener(BtnClick, _jinZhan.GetId());
        
		_typeItemList.Add(_jinZhan);


		_yuanCheng = GameUtility.FindDeepChild<TypeItem>(gameObject, "SelectLevel/YuanCheng");
		_yuanCheng.Init(71000);
		item1Listener = UIBtnListener.Get(_yuanCheng.gameObject);
		item1Listener.SetClickListener(BtnClick, 71000);
		_typeItemList.Add(_yuanCheng);

		_fangYu = GameUtility.FindDeepChild<TypeItem>(gameObject, "SelectLevel/FangYu");
		_fangYu.Init(72000);
		item1Listener = UIBtnListener.Get(_fangYu.gameObject);
		item1Listener.SetClickListener(BtnClick, 72000);
		_typeItemList.Add(_fangYu);


		_difficultyItemGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "SelectDifficulty/ItemGrid");

		_gridTween = _difficultyItemGrid.GetComponent<TweenPosition>();
		EventDelegate.Add(_gridTween.onFinished, () =>
		{
			AnimationFinsh();
		});
		_staminaCount = GameUtility.FindDeepChild<UILabel>(gameObject, "SelectDifficulty/staminaCount");

		_gold = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff1");
		_diamond = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff2");
		_stamina = GameUtility.FindDeepChild<UpdateNum>(gameObject, "Top/Stuff3");

		_curAcType = 70000;

	}

	public override void InitWindowData()
	{
		base.InitWindowData();

		windowData.WindowType = UIWindowType.Normal;

		windowData.WindowShowMode = UIWindowShowMode.HideOther;

		windowData.WindowColliderMode = UIWindowColliderMode.None;
	}

	#endregion



	#region 显示隐藏

	public override void ShowWindow(object userData = null)
	{
		base.ShowWindow(userData);

		// Reselects the stored type; LevelClick sees no type change here, so the grid refreshes
		// without sliding.
		_typeItemList.ApplyAllItem(item =>
		{
			if (item.GetId() == _curAcType)
			{
				item.SetSelect(true);

				LevelClick(_curAcType);
			}
			else
			{
				item.SetSelect(false);
			}
		});

		_gold.SetCount(PlayerPrefs.GetInt(50002.ToString(), 0));
		_diamond.SetCount(PlayerPrefs.GetInt(50003.ToString(), 0));
		_stamina.SetCount(PlayerPrefs.GetInt(50004.ToString(), 0));

		NotifyManager.RaiseEvent(EventTypes.ActivityGuidance,0);
	}

	public bool ReturnLogic()
	{
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Level);
		return true;
	}

	#endregion

	private void LevelClick(int curType)
	{
		Dictionary<int, string[]> difficultArray = ActivityConfig.Instance().getDataArray(curType);

		if (difficultArray == null)
		{
			return;
		}

		if (_curAcType != curType)
		{
			_onAnimation = 1;
			_difficultyItemGrid.GetComponent<TweenPosition>().PlayReverse();
		}

		_curAcType = curType;


		DifficultItem[] itemArray = _difficultyItemGrid.GetComponentsInChildren<DifficultItem>();

		List<int> keyList = new List<int>(difficultArray.Keys);

		// The i-th DifficultItem child gets the i-th entry's difficulty id, so the grid needs at
		// least as many items as entries.
		for (int i = 0, imax = difficultArray.Count; i < imax; ++i)
		{
			int diffNum = int.Parse(difficultArray[keyList[i]][ActivityConfig.Instance().getTypeNum("difficultId")]);
			itemArray[i].Init(curType, diffNum);
		}

		// Shows stamina plus staminaByWin from the first entry only; for example, 5 and 3 give 8.
		int stamina = int.Parse(difficultArray[keyList[0]][ActivityConfig.Instance().getTypeNum("stamina")]) + int.Parse(difficultArray[keyList[0]][ActivityConfig.Instance().getTypeNum("staminaByWin")]);
		_staminaCount.text = stamina.ToString();
	}

	public void ClickJinZhan()
	{
		LevelClick(70000);

		NotifyManager.RaiseEvent(EventTypes.ActivityGuidance, 2);
	}

	private void BtnClick(GameObject go, int type)
	{
		_typeItemList.ApplyAllItem(item =>
		{
			item.SetSelect(false);
		});
		TypeItem item1 = go.GetComponent<TypeItem>();
		item1.SetSelect(true);
		LevelClick(item1.GetId());
	}

	public void AnimationFinsh()
	{
		if (_onAnimation == 1)
		{
			_onAnimation = 0;
			_difficultyItemGrid.GetComponent<TweenPosition>().PlayForward();
		}
	}
}
