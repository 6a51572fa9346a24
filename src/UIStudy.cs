/*
 * Runs the upgrade screen for effect items. On awake it builds one list entry per effect id from
 * the double-keyed effect table, showing the stored level over the number of rows for that id.
 * Clicking an entry makes it the current selection and fills the detail panel from the row for its
 * current level. The upgrade button spends that row's cost items from PlayerPrefs, either directly
 * or after a diamond exchange covers any shortfall. ProcessUpgrade then stores the new level and
 * redraws the panel and every entry's flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStudy : UIBaseWindow {

	#region 常量变量定义
	private const int	STUDY_ITEM_NUM	= 3;
	#endregion
	#region UI组件及变量
	private UIGrid			itemGrid	= null;
	private UpdateNum		stuff1_num	= null;
	private UpdateNum		stuff2_num	= null;
	private UpdateNum		stuff3_num	= null;
	private List<StudyItem>	studyList	= null;
	private UILabel			item_name	= null;
	private UILabel			item_info_1	= null;
	private UILabel			item_info_2	= null;
	private GameObject		upgradeBtn	= null;
	private UISprite[]		stuffIcon	= null;
	private UILabel[]		stuffLabel	= null;
	#endregion
	#region 共有变量
	/// <summary>
	/// Effect id last passed to ItemClick. UpgradeItem, UpdateInfo and ProcessUpgrade all act on
	/// it.
	/// </summary>
	private int	curSelecteID	= 0;
	#endregion

	#region 共有方法
	override public void InitWindowOnAwake()
	{
		base.InitWindowOnAwake();
		this.InitWindowData();

		windowID = WindowID.WindowID_Study;

		RegisterReturnLogic( RetrunPreLogic );

		this.itemGrid	= GameUtility.FindDeepChild<UIGrid> ( gameObject, "ItemGrid" );
		this.stuff1_num	= GameUtility.FindDeepChild<UpdateNum> ( gameObject, "Top/Stuff1" );
		this.stuff2_num	= GameUtility.FindDeepChild<UpdateNum> ( gameObject, "Top/Stuff2" );
		this.stuff3_num	= GameUtility.FindDeepChild<UpdateNum> ( gameObject, "Top/Stuff3" );
		this.item_name	= GameUtility.FindDeepChild<UILabel> ( gameObject, "baseInfo/name" );
		this.item_info_1= GameUtility.FindDeepChild<UILabel> ( gameObject, "baseInfo/description" );
		this.item_info_2= GameUtility.FindDeepChild<UILabel> ( gameObject, "upgradeInfo/description" );
		this.upgradeBtn= GameUtility.FindDeepChild ( gameObject, "upgradeInfo/upgradeBtn" ).gameObject;
		this.stuffIcon		= new UISprite [ STUDY_ITEM_NUM ];
		this.stuffLabel		= new UILabel [ STUDY_ITEM_NUM ];
		this.stuffIcon [0]	= GameUtility.FindDeepChild<UISprite>(gameObject, "upgradeInfo/Stuff1/icon");
		this.stuffIcon [1]	= GameUtility.FindDeepChild<UISprite>(gameObject, "upgradeInfo/Stuff2/icon");
		this.stuffIcon [2]	= GameUtility.FindDeepChild<UISprite>(gameObject, "upgradeInfo/Stuff3/icon");
		this.stuffLabel[0]	= GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/Stuff1/Label");
		this.stuffLabel[1]	= GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/Stuff2/Label");
		this.stuffLabel[2]	= GameUtility.FindDeepChild<UILabel>(gameObject, "upgradeInfo/Stuff3/Label");

		this.studyList = new List<StudyItem>();
		Dictionary<int,Dictionary<int,EffectProp>> effectDict = CsvDoubleKeyManager.Instance.GetCsv<EffectProp>();
		foreach( KeyValuePair<int,Dictionary<int,EffectProp>> ele in effectDict )
		{
			//克隆基础列表项
			GameObject robj = NGUITools.AddChild( itemGrid.gameObject,
				(GameObject)Resources.Load("UserInterface/Prefab/StudyItem"));
			//配置列表项
			StudyItem item = robj.GetComponent<StudyItem>();
			// An unstored level counts as 1. The maximum level is the number of rows under this
			// effect id, and the icon comes from the row for level 1.
			int cur = PlayerPrefs.GetInt( ele.Key.ToString(), 1 );
			int max = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(ele.Key).Count;
			item.Init( ele.Key, cur.ToString() + "/" + max.ToString(), ele.Value[1].EffectIcon, false );

			UIBtnListener listener = UIBtnListener.Get(robj);
			// The click hands this effect id to ItemClick.
			listener.SetClickListener( ItemClick, ele.Key );

			studyList.Add( item );
		}
		itemGrid.Reposition();

		UIEventListener.Get(this.upgradeBtn).onClick = delegate(GameObject go){
			this.UpgradeItem();
		};
	}

	public override void InitWindowData ()
	{
		base.InitWindowData ();

		windowData.WindowShowMode = UIWindowShowMode.HideOther;
		windowData.WindowType = UIWindowType.Normal;
		windowData.WindowColliderMode = UIWindowColliderMode.None;
	}
	/// <summary>
	/// 内部处理物理返回按钮
	/// </summary>
	bool RetrunPreLogic()
	{
		UIManager.GetInstance().ShowWindow( WindowID.WindowID_Level );
		return true;
	}

	override public void ShowWindow(object data = null)
	{
		base.ShowWindow(data);
		// Every show reselects the first entry so the detail panel is filled, which needs at least
		// one entry in studyList.
		this.ItemClick ( studyList[0].gameObject, studyList[0].GetID() );
		this.UpdateStuffInfo ();
		studyList.ApplyAllItem( (StudyItem item) => {
			item.UpdateFlag();
		});
	}

	/// <summary>
	/// 道具选择
	/// </summary>
	public void ItemClick(GameObject go, int id)
	{
		this.curSelecteID = id;

		studyList.ApplyAllItem( (StudyItem item) => {
			item.Selected (false);
		} );
		go.GetComponent<StudyItem> ().Selected (true);
		// The upgrade button and upgrade text stay visible only below the last level. With 3 rows,
		// level 3 hides both.
		int       curLevel = PlayerPrefs.GetInt( id.ToString(), 1 );
		int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(id).Count;
		upgradeBtn.SetActive ( curLevel < maxLevel );
		this.item_info_2.gameObject.SetActive ( curLevel < maxLevel );
		this.UpdateInfo ( curLevel, maxLevel );
	}

	/// <summary>
	/// 升级某项加成道具
	/// </summary>
	void UpgradeItem()
	{
		int curLevel = PlayerPrefs.GetInt(this.curSelecteID.ToString(), 1);
		EffectProp ep = CsvDoubleKeyManager.Instance.GetData<EffectProp>(curSelecteID,curLevel);
		// costItems holds id;count pairs. Each item the player is short of adds its shortfall
		// times its exchange ratio to the diamond cost. Items held in full go into singleDict so
		// they can be deducted later.
		string[] stuff = ep.costItems.Split(';');
		float allneed	= 0.0f;
		List<int>	needList	= new List<int>();
		List<string>iconList	= new List<string>();
		List<int>	idlist		= new List<int>();
		Dictionary<int, int> singleDict = new Dictionary<int, int>();
		for(int i = 0, max = stuff.Length; i < max; i+=2)
		{
			int num = int.Parse(stuff[i+1]);
			int curCount = PlayerPrefs.GetInt(stuff[i],0);
			if( num > curCount )
			{	//钻石兑换
				float oneneed = (num - curCount) * StuffExchange.Instance().getFloat(int.Parse(stuff[i]) - 50001, "ratio");
				allneed += oneneed;
				needList.Add(num - curCount);
				iconList.Add(ConstantFun.GetItemIcon(int.Parse(stuff[i])));
				idlist.Add(int.Parse(stuff[i]));
			}
			else
			{
				singleDict.Add( int.Parse (stuff[i]), num);
			}
		}

		if( allneed > 0 )
		{
			// Adding 0.5 before truncating rounds to the nearest whole diamond, with a minimum of
			// 1. For example, 2.3 becomes 2, 2.6 becomes 3 and 0.2 becomes 1.
			allneed += 0.5f;

			if (allneed < 1f)
				allneed = 1;

			int needDiamond = (int)allneed;
			UIManager.GetInstance().ShowDiamondExchange(needDiamond, needList.ToArray(), iconList.ToArray(),
			                                       delegate(GameObject obj) {
				int diamondID = 50000;
				int diamondNum = PlayerPrefs.GetInt(diamondID.ToString());

				UIManager.GetInstance().HideWindow(WindowID.WindowID_DiamondExchange);
				// With too few diamonds, the exchange window closes and the shop opens with the
				// diamond id as its data, and nothing is spent.
				if( needDiamond > diamondNum )
				{	//钻石不足
					ShowWindowData data = new ShowWindowData();
					data.objUserData = diamondID;
					UIManager.GetInstance().ShowWindow( WindowID.WindowID_Shop, data );
				}
				else
				{	//进行兑换
					diamondNum -= needDiamond;
					PlayerPrefs.SetInt(diamondID.ToString(), diamondNum);

					//刷新UI
					UITopbar bar = UIManager.GetInstance().GetGameWindow (WindowID.WindowID_TopBar) as UITopbar;
					if( bar != null )
						bar.SetDiamondCount (diamondNum);

					// Short items drop to 0 because diamonds paid for the rest, and fully held
					// items lose their cost. This happens only after the player confirms the
					// exchange.
					for(int i = 0, max = idlist.Count; i < max; i++)
					{
						PlayerPrefs.SetInt(idlist[i].ToString(), 0);
					}

					foreach( KeyValuePair<int,int> ele in singleDict)
					{
						PlayerPrefs.SetInt(ele.Key.ToString(), PlayerPrefs.GetInt(ele.Key.ToString()) - ele.Value);
					}
					UpdateStuffInfo();
				
					this.ProcessUpgrade ( curLevel );
				}
			});
		}
		else
		{	//直接升级
			// Every cost item is held in full here, so each count drops by its cost with no
			// confirmation step.
			for(int i = 0, max = stuff.Length; i < max; i+=2)
			{
				int num = int.Parse(stuff[i+1]);
				int curCount = PlayerPrefs.GetInt(stuff[i],0);

				PlayerPrefs.SetInt(stuff[i], curCount - num);
			}
			this.UpdateStuffInfo();
			this.ProcessUpgrade( curLevel );
		}
	}

	/// <summary>
	/// 更新介绍信息
	/// </summary>
	void UpdateInfo(int curLevel, int max)
	{
		//更新item
		studyList.ApplyAllItem ( ( StudyItem item ) => {
			if( item.GetID() == this.curSelecteID )
				item.SetLevel ( curLevel.ToString () + "/" + max.ToString () );
		});

		// Each id;count pair fills the next cost slot, taking the icon from the id and the label
		// from the count.
		EffectProp ep = CsvDoubleKeyManager.Instance.GetData<EffectProp>(this.curSelecteID,curLevel);
		string[] stuff = ep.costItems.Split(';');
		int j = 0;
		for(int i = 0, max1 = stuff.Length; i < max1; i+=2)
		{
			this.stuffIcon[j].spriteName = ConstantFun.GetItemIcon(int.Parse(stuff[i]));
			this.stuffLabel[j].text 	= stuff[i+1];
			j++;
		}
		this.item_name.text			= ep.EffectName;
		this.item_info_1.text		= ConstantFun.SplitLine(ep.EffectTips);
		this.item_info_2.text		= ConstantFun.SplitLine(ep.upgradeTips);
	}

	/// <summary>
	/// 更新材料数量
	/// </summary>
	void UpdateStuffInfo()
	{
		// The three top counters are read from fixed item keys and show 0 when a key is unstored.
		this.stuff1_num.SetCount ( PlayerPrefs.GetInt ( "50002", 0 ) );
		this.stuff2_num.SetCount ( PlayerPrefs.GetInt ( "50003", 0 ) );
		this.stuff3_num.SetCount ( PlayerPrefs.GetInt ( "50004", 0 ) );
	}

	/// <summary>
	/// 执行升级
	/// </summary>
	void ProcessUpgrade(int curLevel)
	{
		// The level passed in is the one before the upgrade, so it is raised by one and stored
		// under the effect id before the panel is redrawn for the new level.
		curLevel++;
		PlayerPrefs.SetInt ( curSelecteID.ToString(), curLevel );
		//控制选项
		int maxLevel = CsvDoubleKeyManager.Instance.GetDataByType<EffectProp>(curSelecteID).Count;
		upgradeBtn.SetActive ( curLevel < maxLevel );
		this.item_info_2.gameObject.SetActive ( curLevel < maxLevel );
		this.UpdateInfo ( curLevel, maxLevel );
		studyList.ApplyAllItem( (StudyItem item) => {
			item.UpdateFlag();
		});
	}
	#endregion
}
