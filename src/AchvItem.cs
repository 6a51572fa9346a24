/*
 * Drives one achievement row in a list. Init reads a template once, splitting its condition into a
 * type, a detail value and a target, and its reward into up to four icon-and-label slots.
 * UpdateProgressBar then reads the player's stored counter for that condition type from
 * PlayerPrefs, fills the count label and slider, and shows the claim button once the target is
 * reached. A stored claim flag per achievement id hides the whole row.
 */
using UnityEngine;

public class AchvItem : MonoBehaviour
{
	/// <summary>
	/// Number of reward slots looked up under Rews in Init.
	/// </summary>
	private const int MAX = 4;

	public UILabel			lblDiscribe					= null;
	public UILabel			lblCount					= null;
	public GameObject		btnGet						= null;
	public UISlider			progressBar					= null;

	//已经领奖励了就不显示了，不然可能会有BUG
	private int				detailID					= 0;

	private UISprite[]		Icons						= null;
	private UILabel[]		Texts						= null;

	//奖励
	private string			reward						= null;
	//成就完成条件
	private AchCondition	condition					= AchCondition.ACondition_Null;
	/// <summary>
	/// Depending on the condition type, this is part of a PlayerPrefs key or a 1-based level
	/// number.
	/// </summary>
	private int				detailinfo					= 0;
	private int				finalnumber					= 0;

	private int				groupID						= 0;

	public void Init( TemplateAchievement ta )
	{
		Texts 			= new UILabel[MAX];
		Texts [0] 		= GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon1/Label1");
		Texts [1] 		= GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon2/Label2");
		Texts [2] 		= GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon3/Label3");
		Texts [3] 		= GameUtility.FindDeepChild<UILabel>(gameObject, "Rews/icon4/Label4");

		Icons			= new UISprite[MAX];
		Icons [0]		= GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon1");
		Icons [1]		= GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon2");
		Icons [2]		= GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon3");
		Icons [3]		= GameUtility.FindDeepChild<UISprite>(gameObject, "Rews/icon4");

		groupID			= ta.Level;
		this.detailID	= ta.Id;
		lblDiscribe.text= ta.Discript;
		// The count text and slider value set here are overwritten by UpdateProgressBar for every
		// handled condition type.
		lblCount.text	= "0/50";
		reward			= ta.Reward;
		progressBar.value = 0.2f;

		// The condition is three semicolon-separated integers: type, detail value and target.
		// int.Parse throws if a part is not numeric.
		string[] arrCondition	= ta.condition.Split (';');
		
		condition		= (AchCondition)(int.Parse (arrCondition [0]));
		detailinfo		= int.Parse (arrCondition [1]);
		finalnumber 	= int.Parse (arrCondition [2]);

		// Rewards come in triples. Each triple fills one slot, using its second part as the item
		// id for the icon and its third part as the label text. Six parts light slots 0 and 1, and
		// the next loop hides slots 2 and 3.
		string[] arrFulfill	= ta.Reward.Split (';');
		int field			= 0;
		for (int i = 0; i < arrFulfill.Length; ) {
			Texts[field].text			= arrFulfill [i + 2];
			Icons[field].spriteName		= ConstantFun.GetItemIcon(int.Parse(arrFulfill [i + 1]));

			Texts[field].gameObject.SetActive(true);
			Icons[field].gameObject.SetActive(true);
			i += 3;
			field++;
		}
		for ( ; field < MAX; field++) {
			Texts[field].gameObject.SetActive(false);
			Icons[field].gameObject.SetActive(false);
		}

		btnGet.SetActive (false);
	}

    public string info
	{
		get	{	return reward;		}
	}

	public bool UpdateProgressBar()
	{
		switch( condition )
		{
		case AchCondition.ACondition_Building_Destory:
		{
			// Each case writes "cur / target" and sets the slider to cur divided by target, so 30
			// of 50 gives 0.6. The button shows once cur reaches the target.
			int cur = PlayerPrefs.GetInt(detailinfo.ToString(),0);
			lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
			progressBar.value = ((float)cur) / ((float)finalnumber);

			btnGet.SetActive( cur >= finalnumber );
		}
			break;
		case AchCondition.ACondition_Military_Upgrade:
		{
			int cur = PlayerPrefs.GetInt(detailinfo.ToString()+"level", 1);
			lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
			progressBar.value = ((float)cur) / ((float)finalnumber);

			btnGet.SetActive( cur >= finalnumber );
		}
			break;
		case AchCondition.ACondition_Bomb_UseCount:
		{
			int cur = PlayerPrefs.GetInt(detailinfo.ToString()+"use", 0);
			lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
			progressBar.value = ((float)cur) / ((float)finalnumber);

			btnGet.SetActive( cur >= finalnumber );
		}
			break;
		case AchCondition.ACondition_Normal_AllStarCount:
			{
				int cur = 0;
				// Sums the stored stars of every level from 0 through GetMaxLevel inclusive, using
				// the level index as the key.
				for(int i = 0; i <= ToolSingleton<LevelManager>.Instance.GetMaxLevel(); i++)
				{
					cur += PlayerPrefs.GetInt( i.ToString(), 0 );
				}
				lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
				progressBar.value = ((float)cur) / ((float)finalnumber);

				btnGet.SetActive( cur >= finalnumber );
			}
			break;
		case AchCondition.ACondition_Difficult_AllStarCount:
		{
			int cur = 0;
			for(int i = 0; i <= ToolSingleton<LevelManager>.Instance.GetMaxLevel(); i++)
			{
				cur += PlayerPrefs.GetInt(  (i+2000).ToString(), 0);
			}
			lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
			progressBar.value = ((float)cur) / ((float)finalnumber);

			btnGet.SetActive( cur >= finalnumber );
		}
			break;
		case AchCondition.ACondition_Appoint_Normal_StarCount:
		{
			// detailinfo is treated as 1-based, so a value of 5 reads key "4" here and key "2004"
			// in the next case.
			int cur = PlayerPrefs.GetInt(  (detailinfo-1).ToString(), 0);
			lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
			progressBar.value = ((float)cur) / ((float)finalnumber);
			btnGet.SetActive( cur >= finalnumber );
		}
			break;
		case AchCondition.ACondition_Appoint_Difficult_StarCount:
		{
			int cur = PlayerPrefs.GetInt(  (detailinfo -1+2000).ToString(), 0);
			lblCount.text = cur.ToString() + " / " + finalnumber.ToString();
			progressBar.value = ((float)cur) / ((float)finalnumber);

			btnGet.SetActive( cur >= finalnumber );
		}
			break;
		}

		// A positive "Ach" plus id flag hides the row and its button, so a claimed achievement
		// returns false. Condition types without a case keep the button hidden, as Init left it.
		if(PlayerPrefs.GetInt("Ach"+detailID.ToString(), 0) > 0)
		{
			gameObject.SetActive(false);
			btnGet.SetActive(false);
		}

		return btnGet.activeSelf;
	}

    public int GroupID
	{
		get { return groupID; }
	}

	public int ID
	{
		get	{ return detailID;	}
	}

	public int finalNumber
	{
		get{ return finalnumber; }
	}
}
