/*
 * Pop-up shop window. On awake it builds one tab per TemplateShop row, gift slots for tab 50005,
 * and four plain slots, all numbered by one shared counter that later becomes the payment product
 * code. Clicking a tab fills slots from that tab's ';'-separated strings. Clicking a slot either
 * deducts the PlayerPrefs balance under key 50000 directly or starts a device payment whose result
 * arrives in OnCallBack. The price, diamondAmount and selected-tab fields carry that purchase to
 * the callback, which acts on the tab selected when it arrives.
 */
using Core.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class UIShop : UIBaseWindow, IWindowAnimation
{
	public GameObject objTab;

	public GameObject objItemWithTime;

	private TweenPosition mTween;

	private GameObject m_btnClose;

	private UIGrid grid;

	private UIGrid _itemGrid;

	private UIScrollView itemScrollView;

	private List<GameObject> topBtn;

	private List<GameObject> itemList;

	private List<GameObject> _goodlist;

	private UILabel explain;

	/// <summary>
	/// Chooses the gift or plain branch in BtnClick, ItemClick and OnCallBack.
	/// </summary>
	private int m_nSelectedTabId;

	/// <summary>
	/// Set by ItemClick for non-diamond slots and read by OnCallBack. On plain tabs it is an amount
	/// added to key 50000; on the gift tab it is a FirstRechargeConfig type key. Reset to 0 after a
	/// successful payment.
	/// </summary>
	private int diamondAmount;

	private int price;

	private int cOUNT;

	private GameObject m_Close2;

	private UIGrid _GiftGrid;

	public override void InitWindowOnAwake()
	{
		this.windowID=(WindowID.WindowID_Shop);
		base.InitWindowOnAwake();
		this.InitWindowData();
		this.m_btnClose = GameUtility.FindDeepChild(base.gameObject, "topLeft/Close").gameObject;
		this.grid = GameUtility.FindDeepChild<UIGrid>(base.gameObject, "Center/Scroll View/Grid");
		this.itemScrollView = GameUtility.FindDeepChild<UIScrollView>(base.gameObject, "Center/Scroll View");
		this._itemGrid = GameUtility.FindDeepChild<UIGrid>(base.gameObject, "Center/ItemGrid");
		this.explain = GameUtility.FindDeepChild<UILabel>(base.gameObject, "Center/explain");
		this.m_Close2 = GameUtility.FindDeepChild(base.gameObject, "Center/Close2").gameObject;
		this._GiftGrid = GameUtility.FindDeepChild<UIGrid>(base.gameObject, "Center/GiftGrid");
		UIEventListener.Get(this.m_btnClose).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(this.windowID, null);
		};
		UIEventListener.Get(this.m_Close2).onClick = delegate(GameObject go)
		{
			UIManager.GetInstance().HideWindow(this.windowID, null);
		};
		this.topBtn = new List<GameObject>();
		this.itemList = new List<GameObject>();
		this._goodlist = new List<GameObject>();
		Dictionary<string, TemplateShop> csv = CsvManager.Instance.GetCsv<TemplateShop>();
		// Shared click id. Gift slots take 1, 2, … first, and the plain slots continue the count.
		// With two gift slots, the plain slots get 3 to 6.
		int num = 1;
		foreach (KeyValuePair<string, TemplateShop> current in csv)
		{
			GameObject gameObject = NGUITools.AddChild(this.grid.gameObject, this.objTab);
			gameObject.SetActive(true);
			gameObject.GetComponent<UIDragScrollView>().scrollView = this.itemScrollView;
			ShopTab component = gameObject.GetComponent<ShopTab>();
			component.Init(current.Value, false);
			UIBtnListener uIBtnListener = UIBtnListener.Get(gameObject);
			uIBtnListener.SetClickListener(new UIBtnListener.IntDelegate(this.BtnClick), int.Parse(current.Value.ID));
			this.topBtn.Add(gameObject);
			if (int.Parse(current.Value.ID) == 50005)
			{
				// The gift tab's _PrefabName is read in pairs. Each even entry is a
				// FirstRechargeConfig type whose rows become giftitem entries in that slot, so
				// four entries give two gift slots.
				string[] array = current.Value._PrefabName.Split(new char[]
				{
					';'
				});
				int i = 0;
				int num2 = array.Length / 2;
				while (i < num2)
				{
					GameObject gameObject2 = NGUITools.AddChild(this._GiftGrid.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/ShopItem2"));
					gameObject2.SetActive(true);
					UIBtnListener uIBtnListener2 = UIBtnListener.Get(gameObject2);
					uIBtnListener2.SetClickListener(new UIBtnListener.IntDelegate(this.ItemClick), num);
					this._goodlist.Add(gameObject2);
					ShopItem2 component2 = gameObject2.GetComponent<ShopItem2>();
					Dictionary<int, FirstRechargeConfig> dataByType = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(int.Parse(array[i * 2]));
					foreach (KeyValuePair<int, FirstRechargeConfig> current2 in dataByType)
					{
						GameObject gameObject3 = NGUITools.AddChild(component2.allitems.gameObject, Resources.Load<GameObject>("UserInterface/Prefab/giftitem"));
						gameObject3.GetComponent<GiftItem>().Init(current2.Value.icon, " *" + current2.Value.count);
					}
					i++;
					num++;
				}
			}
		}
		this.grid.Reposition();
		// Exactly four plain slots exist, which matches the limit BtnClick fills.
		for (int j = 0; j < 4; j++)
		{
			GameObject gameObject4 = NGUITools.AddChild(this._itemGrid.gameObject, this.objItemWithTime);
			gameObject4.SetActive(true);
			UIBtnListener uIBtnListener3 = UIBtnListener.Get(gameObject4);
			uIBtnListener3.SetClickListener(new UIBtnListener.IntDelegate(this.ItemClick), num);
			this.itemList.Add(gameObject4);
			num++;
		}
		this._itemGrid.Reposition();
		this._GiftGrid.Reposition();
		this.m_nSelectedTabId = 50000;
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		this.windowData.WindowType=(UIWindowType.PopUp);
		this.windowData.WindowShowMode=(UIWindowShowMode.DoNothing);
		this.windowData.WindowColliderMode=(UIWindowColliderMode.WithBg);
	}

	/// <summary>
	/// The id argument is never read; the tab comes from go, which lets BuyItem pass 0.
	/// </summary>
	private void BtnClick(GameObject go, int id)
	{
		this.topBtn.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<ShopTab>().Selected(false);
		});
		ShopTab component = go.GetComponent<ShopTab>();
		component.Selected(true);
		this.m_nSelectedTabId = component.GetID();
		// _PrefabName holds count;price pairs, and the buy-price string holds one entry per slot,
		// used as that slot's privilege text. Example: "10;6;60;30" fills count 10 at 6 and count
		// 60 at 30, then hides the other two plain slots.
		string[] array = component.GetPrefabName().Split(new char[]
		{
			';'
		});
		string[] array2 = component.GetBuyPrice().Split(new char[]
		{
			';'
		});
		int num = 0;
		if (component.GetID() == 50005)
		{
			this._itemGrid.gameObject.SetActive(false);
			this._GiftGrid.gameObject.SetActive(true);
			for (int i = 0; i < array.Length; i += 2)
			{
				// At most two gift slots are filled, and gift slots are never hidden here.
				if (num >= 2)
				{
					break;
				}
				this._goodlist[num].SetActive(true);
				ShopItem2 component2 = this._goodlist[num].GetComponent<ShopItem2>();
				component2.Init(component.GetSprite(), component.GetMoneyType(), array[i + 1], array[i], component.GetID(), array2[num]);
				num++;
			}
		}
		else
		{
			this._itemGrid.gameObject.SetActive(true);
			this._GiftGrid.gameObject.SetActive(false);
			for (int j = 0; j < array.Length; j += 2)
			{
				if (num >= 4)
				{
					break;
				}
				this.itemList[num].SetActive(true);
				ShopItem component3 = this.itemList[num].GetComponent<ShopItem>();
				component3.Init(component.GetSprite(), component.GetMoneyType(), array[j + 1], array[j], component.GetID(), array2[num]);
				num++;
			}
			for (int k = num; k < 4; k++)
			{
				this.itemList[k].SetActive(false);
			}
		}
		this.explain.text = component.GetBuy();
	}

	private void ItemClick(GameObject go, int id)
	{
		// id is the shared counter from awake. The confirm closure formats it as a three-digit
		// product code, so 3 becomes "003".
		int num = id;
		this.itemList.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<ShopItem>().Selected(false);
		});
		// Gift slots are ShopItem2, a ShopItem subclass, so the same deselect works on both lists.
		this._goodlist.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<ShopItem>().Selected(false);
		});
		ShopItem component = go.GetComponent<ShopItem>();
		component.selectForm.SetActive(true);
		// Diamond-priced slots settle locally with no payment call, provided the balance under key
		// 50000 is at least the price.
		if (component.GetMoneyType() == MoneyType.MT_Diamond)
		{
			int num2 = 50000;
			int num3 = PlayerPrefs.GetInt(num2.ToString());
			if (num3 >= component.GetMoney())
			{
				// The count is added under the tab ID key; the game table, tab badges and top bar
				// are then refreshed from the new values.
				int num4 = PlayerPrefs.GetInt(component.GetItemId().ToString());
				num4 += component.GetItemCount();
				PlayerPrefs.SetInt(component.GetItemId().ToString(), num4);
				UIGame uIGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
				if (uIGame != null)
				{
					uIGame.tableUI.SetItemCount(component.GetItemId(), num4);
				}
				num3 -= component.GetMoney();
				PlayerPrefs.SetInt(num2.ToString(), num3);
				this.topBtn.ApplyAllItem(delegate(GameObject item)
				{
					item.GetComponent<ShopTab>().UpdateCount();
				});
				UITopbar uITopbar = (UITopbar)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_TopBar);
				if (uITopbar != null)
				{
					uITopbar.SetDiamondCount(num3);
				}
				NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[]
				{
					component.GetMoney(),
					false,
					component.GetItemId(),
					component.GetItemCount()
				});
			}
			else
			{
				// When the balance falls short, the first button closes the box and switches to
				// tab 50000 through BuyItem.
				UIManager.GetInstance().ShowMessageBox("没有足够的钻石，\n是否要去购买钻石。", "是", delegate(GameObject param)
				{
					UIManager.GetInstance().CloseMessageBox(null);
					this.BuyItem(50000);
				}, "否", delegate(GameObject param)
				{
					UIManager.GetInstance().CloseMessageBox(null);
				}, string.Empty);
			}
		}
		else
		{
			// Other currencies go through the device. These fields must hold until OnCallBack,
			// which reads them instead of the slot.
			this.diamondAmount = component.GetItemCount();
			this.price = component.GetMoney();
			string str = null;
			if (this.m_nSelectedTabId == 50005)
			{
				str = "是否花费人民币" + component.GetMoney() + "元购买" + component.GetItemCount() + "礼包";
			}
			else
			{
				str = "是否花费人民币" + component.GetMoney() + "元购买" + component.GetItemCount() + "颗钻石";
			}
			UIManager.GetInstance().ShowMessageBox(str, "购买", delegate(GameObject param)
			{
				Msg.Instance.onCallBack = new Action<string>(this.OnCallBack);
				CallDeviceAPI.GetInStance().PayMoney(num.ToString("D3"), component.GetMoney().ToString(), this.diamondAmount);
				UIManager.GetInstance().CloseMessageBox(null);
			}, "取消", delegate(GameObject param)
			{
				UIManager.GetInstance().CloseMessageBox(null);
			}, "钻石" + component.GetItemCount() + "颗");
		}
	}

	/// <summary>
	/// Only the result "0" is acted on; any other string leaves balances and diamondAmount
	/// unchanged.
	/// </summary>
	private void OnCallBack(string err)
	{
		if (err == "0")
		{
			Debug.Log(string.Concat(new object[]
			{
				"PayStat--_money:",
				this.price,
				"---diamondAmount:",
				this.diamondAmount
			}));
			// On the gift tab, each config row's count is added under its ProductKey. The game
			// table is updated only for missile keys while play is running.
			if (this.m_nSelectedTabId == 50005)
			{
				Dictionary<int, FirstRechargeConfig> dataByType = CsvDoubleKeyManager.Instance.GetDataByType<FirstRechargeConfig>(this.diamondAmount);
				foreach (KeyValuePair<int, FirstRechargeConfig> current in dataByType)
				{
					int @int = PlayerPrefs.GetInt(current.Value.ProductKey);
					PlayerPrefs.SetInt(current.Value.ProductKey, @int + current.Value.count);
					if (ConstantFun.IsMissile(int.Parse(current.Value.ProductKey)) && ToolSingleton<ManagerGameState>.Instance.GameState == GameState.GS_Game_Play)
					{
						UIGame uIGame = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
						if (uIGame != null)
						{
							uIGame.tableUI.SetItemCount(int.Parse(current.Value.ProductKey), PlayerPrefs.GetInt(current.Value.ProductKey));
						}
					}
				}
			}
			else
			{
				int num = 50000;
				int int2 = PlayerPrefs.GetInt(num.ToString());
				PlayerPrefs.SetInt(num.ToString(), int2 + this.diamondAmount);
			}
			this.topBtn.ApplyAllItem(delegate(GameObject item)
			{
				item.GetComponent<ShopTab>().UpdateCount();
			});
			NotifyManager.RaiseEvent(EventTypes.DiamondChange, new object[]
			{
				this.price,
				true,
				0,
				0
			});
			// The first successful payment sets the flag to 1 and opens the first-recharge window;
			// later payments skip this.
			if (PlayerPrefs.GetInt("FirstRecharge", 0) == 0)
			{
				PlayerPrefs.SetInt("FirstRecharge", 1);
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_FirstRecharge, null);
			}
			CallDeviceAPI.GetInStance().PayStat(this.price, this.diamondAmount);
			this.diamondAmount = 0;
		}
	}

	public override void ShowWindow(object param = null)
	{
		base.ShowWindow(param);
		this.topBtn.ApplyAllItem(delegate(GameObject item)
		{
			item.GetComponent<ShopTab>().UpdateCount();
		});
		// Defaults to tab 50005 unless param supplies a tab ID, which must be a boxed int.
		this.m_nSelectedTabId = 50005;
		if (param != null)
		{
			this.m_nSelectedTabId = (int)param;
		}
		// The tab is selected only after the enter tween finishes.
		this.EnterAnimation(delegate
		{
			this.BuyItem(this.m_nSelectedTabId);
		});
	}

	public override void HideWindow(Action preCallback)
	{
		Action callback = preCallback;
		// The object is deactivated, and the caller's callback runs, only when the reverse tween
		// finishes.
		this.isAnimationIng = true;
		this.QuitAnimation(delegate
		{
			this.isAnimationIng = false;
			NGUITools.SetActive(base.gameObject, false);
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void EnterAnimation(EventDelegate.Callback callee)
	{
		if (this.mTween == null)
		{
			this.mTween = base.gameObject.GetComponentInChildren<TweenPosition>();
		}
		this.mTween.PlayForward();
		// EventDelegate.Set replaces earlier onFinished callbacks, so only the latest callee runs.
		EventDelegate.Set(this.mTween.onFinished, callee);
	}

	public void QuitAnimation(EventDelegate.Callback callee)
	{
		if (this.mTween == null)
		{
			this.mTween = base.gameObject.GetComponentInChildren<TweenPosition>();
		}
		this.mTween.PlayReverse();
		EventDelegate.Set(this.mTween.onFinished, callee);
	}

	public void ResetAnimation()
	{
		if (this.mTween != null)
		{
			this.mTween.ResetToBeginning();
		}
	}

	/// <summary>
	/// Selects the first tab whose ID matches, as if it were clicked; with no match, nothing
	/// changes.
	/// </summary>
	public void BuyItem(int itemID)
	{
		foreach (GameObject current in this.topBtn)
		{
			ShopTab component = current.GetComponent<ShopTab>();
			if (component.GetID() == itemID)
			{
				this.BtnClick(current, 0);
				break;
			}
		}
	}
}
