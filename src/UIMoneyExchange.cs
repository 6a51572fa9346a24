/*
 * Builds a pop-up exchange window once on awake from the TemplateMoney table and refreshes it on
 * each show. Each of up to three table rows fills one amount label and adds three ExchangeBtn
 * items to the grid, one per need type and cost. Showing loads the stored count under key 50001
 * into the self counter and re-checks every button before the slide-in. Enter and quit share one
 * TweenPosition, and each call replaces its finish callback.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIMoneyExchange : UIBaseWindow, IWindowAnimation
{
	public GameObject itemPrefab;

	UIGrid itemGrid;
	GameObject Close;
	UpdateNum selfGem;
	UILabel[] numbers;
    List<GameObject> list;
    TweenPosition animation;
	
	public override void InitWindowOnAwake ()
	{
		base.InitWindowOnAwake ();
		InitWindowData ();

		windowID = WindowID.WindowID_MoneyExchange;

		itemGrid = GameUtility.FindDeepChild<UIGrid> (gameObject, "ItemGrid");
        Close = GameUtility.FindDeepChild(gameObject, "Close").gameObject;
        selfGem = GameUtility.FindDeepChild< UpdateNum>(gameObject, "Self");

		numbers = new UILabel[3];
		numbers [0] = GameUtility.FindDeepChild<UILabel> (gameObject, "item1/Label");
		numbers [1] = GameUtility.FindDeepChild< UILabel> (gameObject, "item2/Label");
		numbers [2] = GameUtility.FindDeepChild<UILabel> (gameObject, "item3/Label");
        list = new List<GameObject>();

		Dictionary<string,TemplateMoney> dic = CsvManager.Instance.GetCsv<TemplateMoney> ();
		// The loop stops at three rows or the table size, whichever is smaller, and looks rows up
		// by the keys "1", "2" and "3". With a two-row table, item3/Label keeps its prefab text
		// and the grid gets six buttons.
		for (int i=0,cnt=dic.Count; i<3 && i<cnt; i++)
		{
			string str = (i+1).ToString ();
			numbers[i].text = dic[str].Num.ToString();

			// Each row adds its three options in the order need1, need2, need3, and all three get
			// the row's same Num.
			GameObject obj = NGUITools.AddChild(itemGrid.gameObject, itemPrefab);
			ExchangeBtn eb = obj.GetComponent<ExchangeBtn>();
			eb.Init(dic[str].needType1,dic[str].Num,dic[str].need1);
            list.Add(obj);

			obj = NGUITools.AddChild(itemGrid.gameObject, itemPrefab);
			eb = obj.GetComponent<ExchangeBtn>();
			eb.Init(dic[str].needType2,dic[str].Num,dic[str].need2);
			list.Add(obj);

			obj = NGUITools.AddChild(itemGrid.gameObject, itemPrefab);
			eb = obj.GetComponent<ExchangeBtn>();
			eb.Init(dic[str].needType3,dic[str].Num,dic[str].need3); 
            list.Add(obj);
		}

        // Called once, after all the children are added, so the grid lays out every button in one
        // pass.
        itemGrid.Reposition();

		UIEventListener.Get(Close).onClick = delegate(GameObject go) {
			UIManager.GetInstance().HideWindow(windowID,null);
		};
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		
		windowData.WindowType = UIWindowType.PopUp;
		windowData.WindowShowMode = UIWindowShowMode.DoNothing;
		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;
	}

	public override void ShowWindow (object data = null)
	{
		base.ShowWindow (data);

        // An unset key reads as 0; the int is turned into text here and parsed back by the
        // moneyNum setter.
        moneyNum = PlayerPrefs.GetInt(50001.ToString()).ToString();

        list.ApplyAllItem(a=> {
            a.GetComponent<ExchangeBtn>().UpdateBtnState();
        });

        EnterAnimation(() =>
        {
            
        });
	}

	public override void HideWindow (System.Action onFinish = null)
	{
        QuitAnimation(() =>
        {
            base.isAnimationIng = false;
            NGUITools.SetActive(gameObject, false);
            if (onFinish != null)
                onFinish();
        });
    }

    /// <summary>
    /// Write-only: the value must be integer text, because int.Parse throws on anything else. It
    /// only drives the self counter.
    /// </summary>
    public string moneyNum
    {
        set
        {
            selfGem.SetCount(int.Parse(value));
        } 
    }

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (animation == null)
        {
            animation = this.gameObject.GetComponent<TweenPosition>();
        }

        animation.PlayForward();

        EventDelegate.Set(animation.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (animation == null)
        {
            animation = this.gameObject.GetComponent<TweenPosition>();
        }

        animation.PlayReverse();

        EventDelegate.Set(animation.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        // Does nothing until EnterAnimation or QuitAnimation has cached the tween.
        if (animation != null)
        {
            animation.ResetToBeginning();
        }
    }
}
