/*
 * Drives the level-select screen. On awake it looks up its child widgets by path and wires each
 * button to open another window. The military and activity buttons first check a progress gate.
 * ShowWindow moves several effect objects onto the Military layer, refreshes the level list and
 * then sets the red-dot flags, which compare PlayerPrefs values with CSV tables read through
 * CsvDoubleKeyManager. UpdateLevel renumbers the level items, totals the stored stars for the
 * current mode and places the scroll bar and chapter markers. The mode is a static flag shared by
 * every instance and read through IsGeneral.
 */
using System;
using Core.MVC;
using UnityEngine;

public class UILevelWindow : UIBaseWindow
{
    /// <summary>
    /// Assigned in the inspector rather than looked up by path; UpdateLevel shows or hides each
    /// entry according to how many levels have been passed.
    /// </summary>
    public GameObject[] chapterRotates;
    GameObject DragBackground;
    UIScrollBar scrollBar;
    GameObject ButtonSet;
    /// <summary>
    /// Per window, so each new instance gets the clip and scroll-bar setup below.
    /// </summary>
    bool isInit = false;
	GameObject m_buttonMilitary;
	GameObject m_topRightShouchong;

	GameObject m_buttonActivity;
	UILabel m_titleSlider;
	GameObject m_buttonLottery;
	GameObject m_animalLevelWindow;
	GameObject m_spriteMilitary;
	GameObject m_spriteShop;
	GameObject m_topRightvip;
	GameObject m_layerSnow;
	GameObject m_layerParent;
	GameObject m_effectShop;
	GameObject m_effectShopRotation;
	GameObject m_buttonAchievements;
	GameObject m_buttonStudy;
	GameObject m_spriteAchievements;
	GameObject m_spriteStudy;
	GameObject ButtonMode;
	UISprite ButtonModeSpr;
	GameObject normalFlag;
	/// <summary>
	/// Static, so the chosen mode outlives this window and is shared by all instances; true makes
	/// UpdateLevel read the plain level keys, false the keys offset by 2000.
	/// </summary>
	static bool m_isGeneral = true;

	public override void InitWindowOnAwake() {
        windowID = WindowID.WindowID_Level;
        // Here InitWindowData runs before base.InitWindowOnAwake, the reverse of the order used by
        // the other two windows' awake methods.
        InitWindowData();
        base.InitWindowOnAwake ();
		
		// Registers RetrunPreLogic, which opens the main menu and reports true.
		RegisterReturnLogic(RetrunPreLogic);
        DragBackground = GameUtility.FindDeepChild (gameObject, "DragBackground").gameObject;
        scrollBar = GameUtility.FindDeepChild<UIScrollBar> (gameObject, "Scroll Bar");
		m_buttonMilitary = GameUtility.FindDeepChild (gameObject, "BottomRight/MilitaryBtn").gameObject;
        ButtonSet = GameUtility.FindDeepChild(gameObject, "BottomLeft/Set").gameObject;
		m_buttonActivity = GameUtility.FindDeepChild (gameObject, "BottomRight/BtnActivity").gameObject;
		m_titleSlider = GameUtility.FindDeepChild<UILabel>(gameObject, "TopLeft/AllStar/Count");
		m_buttonLottery = GameUtility.FindDeepChild (gameObject, "BottomRight/Lottery/BtnLottery").gameObject;
		m_animalLevelWindow = GameUtility.FindDeepChild (gameObject, "LevelAni").gameObject;
		m_spriteMilitary = GameUtility.FindDeepChild (gameObject, "BottomRight/MilitaryBtn/flag").gameObject;
		m_spriteShop = GameUtility.FindDeepChild (gameObject, "BottomRight/Shop").gameObject;
		// The military flag starts hidden and is only recomputed in ShowWindow or
		// UpdateAchievementFlag.
		m_spriteMilitary.SetActive (false);
		m_topRightShouchong = GameUtility.FindDeepChild (gameObject, "TopRight/shouchong").gameObject;
		m_buttonAchievements = GameUtility.FindDeepChild (gameObject, "BottomRight/Achievements").gameObject;
		m_topRightvip = GameUtility.FindDeepChild (gameObject, "TopRight/vip").gameObject;
		m_spriteStudy = GameUtility.FindDeepChild (gameObject, "BottomRight/BtnStudy/flag").gameObject;
		m_spriteAchievements = GameUtility.FindDeepChild (gameObject, "BottomRight/Achievements/flag").gameObject;
		m_spriteAchievements.SetActive (false);
		m_layerParent = GameUtility.FindDeepChild (gameObject, "Star").gameObject;
		m_effectShop = GameUtility.FindDeepChild (gameObject, "BottomRight/Shop/effect_shop").gameObject;
		m_effectShopRotation = GameUtility.FindDeepChild (gameObject, "BottomRight/Shop/effect_rotation").gameObject;
		m_buttonStudy = GameUtility.FindDeepChild (gameObject, "BottomRight/BtnStudy").gameObject;
		normalFlag = GameUtility.FindDeepChild (gameObject, "TopLeft/difficultIcon").gameObject;
        if (!isInit)
        {
            UIPanel panel = DragBackground.GetComponent<UIPanel>();
            // The clip rectangle is sized to the screen dimensions UIManager reports, so the
            // scroll view clips to the full screen.
            panel.clipRange = new Vector4(0, 0, UIManager.GetInstance().ScreenWidth, UIManager.GetInstance().ScreenHeight);
            // clipRange.x was just set to 0, so this places the drag panel at local x 0.
            DragBackground.transform.localPosition = new Vector3 (-panel.clipRange.x, 0, 0);

            UIScrollView scrollView = DragBackground.GetComponent<UIScrollView> ();
            scrollView.horizontalScrollBar = scrollBar;
            isInit = true;
        }
		m_layerSnow = GameUtility.FindDeepChild (gameObject, "DD_snow").gameObject;
        ButtonMode = GameUtility.FindDeepChild(gameObject, "BottomLeft/SelModeBtn").gameObject;
        // Child index 1 of the mode button holds the sprite that UpdateLevel switches between
        // "normal" and "difficult".
        ButtonModeSpr = ButtonMode.transform.GetChild(1).GetComponent<UISprite>();
		var levelButton = UIEventListener.Get (m_buttonMilitary);
        levelButton.onClick = delegate (GameObject go)
        {
			// When the gate fails, a message box is shown whose only button closes it, and the
			// military window is not opened.
			if (!ConstantFun.CanUpgradeMilitary ())
			{
				UIManager manager = UIManager.GetInstance();
				manager.ShowMessageBox("通关[32CD32]第7关[ffffff]后才能开启", "取消", delegate(GameObject message_go) {
							UIManager.GetInstance().CloseMessageBox();
						});
				return;
			}
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MilitaryUpgrade);
        };
        UIEventListener.Get(ButtonSet).onClick = delegate(GameObject go)
        {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Set);
        };
		UIEventListener.Get(m_buttonAchievements).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_UIAchievements);
		};
		UIEventListener.Get (m_buttonActivity).onClick = delegate(GameObject go) {
			// Values 0 to 9 show the locked message box and stop; 10 or more open the activity
			// window.
			if(LevelManager.Instance.GetNormalAcLevel() <10)
			{
				UIManager manager = UIManager.GetInstance();
				manager.ShowMessageBox("通关[32CD32]第10关[ffffff]后才能开启", "取消", delegate(GameObject message_go) {
					UIManager.GetInstance().CloseMessageBox();
				});
				return;
			}
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity);
		};
		UIEventListener.Get (m_buttonLottery).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Lottery);
		};
		UIEventListener.Get (m_spriteShop).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop);
		};
		UIEventListener.Get (m_topRightShouchong).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_FirstRecharge);

		};
		UIEventListener.Get (m_topRightvip).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_VipPanel);

		};

		UIEventListener.Get (ButtonMode).onClick = delegate(GameObject go) {
			// Flipping the static flag and calling UpdateLevel recomputes the star total, the
			// difficulty icon and the mode sprite for the other key set.
			m_isGeneral = !m_isGeneral;
			UpdateLevel ();
		};
		UIEventListener.Get (m_buttonStudy).onClick = delegate(GameObject go) {
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_Study);
		};
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        // Applied after base.InitWindowData, so these settings override whatever defaults it
        // writes into windowData.
        windowData.WindowShowMode = UIWindowShowMode.HideOther;
        windowData.WindowType = UIWindowType.Normal;
        windowData.WindowColliderMode = UIWindowColliderMode.None;
    }

    public override void ShowWindow(object param = null)
    {
        base.ShowWindow(param);
		// Only the snow object and its direct children are moved, because foreach over a Transform
		// does not reach grandchildren.
		m_layerSnow.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		foreach (Transform child in m_layerSnow.transform) {
			child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		}
        UpdateLevel();
		m_spriteMilitary.SetActive (UpdateUpgradeFlag ());
		m_spriteAchievements.SetActive (IsShowAchievementFlag ());
		m_spriteStudy.SetActive (IsShowStudyFlag ());
		// The first-recharge entry stays visible for any stored value except 2, including the
		// default 0 when the key is absent.
		m_topRightShouchong.SetActive (PlayerPrefs.GetInt ("FirstRecharge",0)!=2);
		// The VIP entry is shown only while the stored value is 0.
		m_topRightvip.SetActive(PlayerPrefs.GetInt ("VIP",0)==0);
		// Fires only while the guidance key is still 0 and exactly level 10 has been passed; at 9
		// or 11 nothing is raised.
		if (PlayerPrefs.GetInt ("ActivityGuidance", 0) == 0 && LevelManager.Instance.passMapLevel == 10) {
			NotifyManager.RaiseEvent (EventTypes.ShowGameResult, 2);
		}
		m_layerParent.gameObject.layer = LayerMask.NameToLayer (Layers.Military.ToString());
		// Only the shop effect object itself changes layer, while the rotation effect has only its
		// direct children moved.
		m_effectShop.gameObject.layer = LayerMask.NameToLayer (Layers.Military.ToString());
		foreach (Transform child in m_effectShopRotation.transform) {
			child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		}

    }

	bool RetrunPreLogic()
	{
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainMenu);
		return true;
	}
    public void UpdateLevel()
    {
        // Items are numbered from 0 in the order GetComponentsInChildren returns them, so the
        // hierarchy order under DragBackground defines each level index.
        UIItemLevel[] arrLevels = DragBackground.GetComponentsInChildren<UIItemLevel>();
        int i = 0;
		int total = 0;
        foreach (UIItemLevel level in arrLevels)
        {
            level.Level = i++;
            if (LevelManager.Instance.passMapLevel == level.Level)
            {
				// The level animation is reparented onto the item whose index equals passMapLevel
				// and centred on it; if no index matches, it stays where it was.
				m_animalLevelWindow.transform.parent = level.gameObject.transform;
				m_animalLevelWindow.transform.localPosition = Vector3.zero;
            }
			int key;
			if (IsGeneral ())
			{
				key = level.Level;
			} else {
				// In the non-general mode, keys are offset by 2000, so level 3 reads "2003"
				// instead of "3". A missing key adds 0 to the total.
				key = 2000 + level.Level;
			}
			total += PlayerPrefs.GetInt(key.ToString (), 0);
        }
		
        // Example: passMapLevel 15 with 60 items gives a scroll value of 0.25.
        scrollBar.value = (float)LevelManager.Instance.passMapLevel / (float)arrLevels.Length;
		
		m_titleSlider.text =  total.ToString();

		for(int j = 0; j < chapterRotates.Length; j ++)
		{
			// With passMapLevel 25, entries 0 and 1 (thresholds 10 and 20) are hidden and entries
			// from 2 on (30, 40, and so on) are shown.
			chapterRotates[j].SetActive((j + 1) * 10 > LevelManager.Instance.passMapLevel);
		}
		normalFlag.SetActive (!m_isGeneral);
		ButtonModeSpr.spriteName = m_isGeneral ? "normal" : "difficult";
    }
	bool UpdateUpgradeFlag()
	{
		// Checks ids 10010001 through 10010008 inclusive and returns true at the first one whose
		// next level can be bought now.
		for (int id = 10010001; id < 10010008+1; id ++) {
			// The number of rows for an id serves as its maximum level; the current level is
			// stored under the id followed by "level" and defaults to 1.
			int max = CsvDoubleKeyManager.Instance.GetDataByType<TemplateMilitary> (id).Count;
			int level = PlayerPrefs.GetInt (id.ToString () + "level", 1);
			if (level >= max) {
				continue;
			}
			// The costs come from the row for the next level, level + 1.
			TemplateMilitary data = CsvDoubleKeyManager.Instance.GetData<TemplateMilitary> (id, level + 1);
			int need_level = data.UnLockLevel;
			int need_get = data.Stuff;
			int need_use = data.StuffCount;
			int need_gold = data.GoldCost;
			// UnLockLevel is compared with passMapLevel + 1, so a row with UnLockLevel 8 qualifies
			// once passMapLevel reaches 7.
			if(level < max && LevelManager.Instance.passMapLevel + 1 >= need_level)
			{
				// The stored value under key 50001 must reach need_gold, and the value stored
				// under get_num must reach EXP.
				int gold_have = PlayerPrefs.GetInt(50001.ToString(),0);
				int have_get = PlayerPrefs.GetInt(need_get.ToString(),0);
				// The amount under key 50001 must cover GoldCost, and the count stored under the
				// Stuff id must cover StuffCount.
				if(gold_have >= need_gold &&have_get >=need_use)
					return true;
			}
		}
		return false;
	}
	bool IsShowAchievementFlag()
	{
		// Scans achievement groups 1, 2 and 3 and returns true at the first entry whose "Ach" key
		// is still 0 or absent and whose condition is met.
		for(int i = 1; i < 4; i ++)
		{
			var datas = CsvDoubleKeyManager.Instance.GetDataByType<TemplateAchievement> (i);
			
			var enumertor = datas.GetEnumerator ();
			// The loop is bounded by both Count and MoveNext, so it stops at whichever ends first.
			for(int j = 0, len = datas.Count; j < len &&enumertor.MoveNext(); ++j)
			{
				if(PlayerPrefs.GetInt("Ach"+enumertor.Current.Value.Id,0) >0)
				{
					continue;
				}
				// The condition splits on ';' into a type, a key and a threshold; for example
				// "1;abc;100" compares the value under "abc" with 100. int.Parse throws on a
				// non-numeric field.
				string[] array = enumertor.Current.Value.condition.Split (new char[] { ';' });

				switch (int.Parse(array[0])) {
				case 1:
					{
						if(PlayerPrefs.GetInt(array[1],0) >= int.Parse(array[2]))
						{
							return true;
						}
					}
					break;
				case 2:
					{
						// Type 2 reads the key followed by "level", defaulting to 1 like the
						// military levels.
						int lv = PlayerPrefs.GetInt(array[1]+"level",1);
						if(lv >= int.Parse(array[2]))
						{
							return true;
						}
					}
					break;
				case 3:
					{
						// Type 3 reads the key followed by "use", defaulting to 0.
						int lv = PlayerPrefs.GetInt(array[1]+"use",0);
						
						if(lv >= int.Parse(array[2]))
						{
							return true;
						}
					
					}
					break;
				case 4:
					{
						int total = 0;
						// Sums the values under every plain level key from 0 up to and including
						// GetMaxLevel, the same keys UpdateLevel totals in general mode.
						for( int level = 0; level <= LevelManager.Instance.GetMaxLevel(); level ++)
						{
							total += PlayerPrefs.GetInt(level.ToString(),0);
						}
						if(total >= int.Parse(array[2]))
						{
							return true;
						}

					}
					break;
				case 5:
					{
						
						int total = 0;
						for( int level = 0; level <= LevelManager.Instance.GetMaxLevel(); level ++)
						{
							// The same sum as type 4, but over the keys offset by 2000.
							total += PlayerPrefs.GetInt((level+2000).ToString(),0);
						}
						if(total >= int.Parse(array[2]))
						{
							return true;
						}
					}
					break;
				case 6:
					{
						int total = 0 ;
						// The level in the condition is one-based: "6;5;3" reads key "4" and needs
						// at least 3.
						total = PlayerPrefs.GetInt((int.Parse(array[1])-1).ToString(),0);
						if(total >= int.Parse(array[2]))
						{
							return true;
						}
					}
					break;
				case 7:
					{
						int total = 0 ;
						// As type 6 but in the 2000-offset keys: "7;5;3" reads key "2004".
						total = PlayerPrefs.GetInt((int.Parse(array[1])-1+2000).ToString(),0);
						if(total >= int.Parse(array[2]))
						{
							return true;
						}
					}
					// A condition type outside 1 to 7 matches no case and never sets the flag.
					break;
				}
			}
		}
		return false;
	}
	bool IsShowStudyFlag()
	{
		var datas = CsvDoubleKeyManager.Instance.GetCsv<EffectProp>();
		
		var enumertor = datas.GetEnumerator ();
		while(enumertor.MoveNext())
		{
			// The value stored under each EffectProp key is its current level, defaulting to 1;
			// entries already at their row count are skipped.
			int key = PlayerPrefs.GetInt(enumertor.Current.Key.ToString(), 1);
			int max = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(enumertor.Current.Key).Count;
			if(key >= max)
			{
				continue;
			}
			// The cost row is read at the current level itself, not at level + 1 as in
			// UpdateUpgradeFlag.
			EffectProp data = CsvDoubleKeyManager.Instance.GetData<EffectProp>(enumertor.Current.Key, key);
			float sum = 0;
			// costItems holds item-id and count pairs. With "50001;100;50002;5" and 100 and 3 in
			// store, only the second pair falls short, by 2. That shortfall is weighted by the
			// ratio in StuffExchange row 50002 - 50001 = 1.
			string[] array = data.costItems.Split (new char[] { ';' });
			for(int i = 0, len = array.Length; i <len; i+= 2)
			{
				int need = int.Parse(array[i+1]);
				int now = PlayerPrefs.GetInt(array[i],0);
				if(need > now)
				{
					float all = (need - now) * StuffExchange.Instance().getFloat(int.Parse(array[i])-50001,"ratio");
					sum += all;
				}
			}
			// Returns true at the first entry whose weighted shortfall totals no more than 0.
			if(sum <= 0)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Exposes the static mode flag; UpdateLevel uses it to choose between the plain and the
	/// 2000-offset star keys.
	/// </summary>
	public static bool IsGeneral()
	{
		return m_isGeneral;
	}
	/// <summary>
	/// Recomputes only the three red-dot flags, without the level refresh or layer changes that
	/// ShowWindow performs.
	/// </summary>
	public void UpdateAchievementFlag()
	{
		m_spriteMilitary.SetActive (UpdateUpgradeFlag ());
		m_spriteAchievements.SetActive (IsShowAchievementFlag ());
		m_spriteStudy.SetActive (IsShowStudyFlag ());
		
	}
}
