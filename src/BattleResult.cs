/*
 * Shows the end-of-battle panel. InitOnAwake must run first to find the child widgets by path and
 * wire the fail and game-over buttons. Result then fills the panel for a win or a loss; on a win
 * it saves the best star count, gold and stamina to PlayerPrefs, passes the level and leaves the
 * reward icons hidden. ShowReward later plays their scale tweens, and AniDiamondEnd plays the item
 * grid after the diamond.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class BattleResult : MonoBehaviour {
    public GameObject itemPrefab;
	private BattleStatisticStar winStars;
    private GameObject objWin;
    private GameObject objFail;
    private UILabel lblDiamondCount;
    private UIGrid grid;
    private TweenScale diamondIcon;
    private TweenScale awardGrid;
    /// <summary>
    /// Scale tweens for the gold icon and the three material icons, which ShowReward plays
    /// together.
    /// </summary>
    private List<TweenScale> coinIcons;
    private UILabel lblGoldCount;
    private UILabel[] lblStuffList;
    private GameObject fireworks;
    private GameObject btnGo;
    private GameObject btnBuyStar;
    private GameObject shenglidibu;
    private GameObject effectUIBoomRoot;
	private GameObject gameOver;
    private GameObject difficult;

    public void InitOnAwake()
    {
        winStars = GameUtility.FindDeepChild<BattleStatisticStar>(this.gameObject, "StarWin");
        objWin = GameUtility.FindDeepChild(this.gameObject, "Victory").gameObject;
        objFail = GameUtility.FindDeepChild(this.gameObject, "Fail").gameObject;
        lblDiamondCount = GameUtility.FindDeepChild<UILabel>(this.gameObject, "jiangli/diamondIcon/diamondText");
        grid = GameUtility.FindDeepChild<UIGrid>(this.gameObject, "jiangli/ItemGrid");
        diamondIcon = GameUtility.FindDeepChild<TweenScale>(this.gameObject, "jiangli/diamondIcon");
        awardGrid = grid.GetComponent<TweenScale>();
        coinIcons = new List<TweenScale>();
        lblGoldCount = GameUtility.FindDeepChild<UILabel>(this.gameObject, "goldIcon/text");
		// Each tween sits on the label's parent icon, not on the label itself.
		coinIcons.Add(lblGoldCount.transform.parent.GetComponent<TweenScale>());
        lblStuffList = new UILabel[3];
        lblStuffList[0] = GameUtility.FindDeepChild<UILabel>(this.gameObject, "stuff1Icon/text");
        lblStuffList[1] = GameUtility.FindDeepChild<UILabel>(this.gameObject, "stuff2Icon/text");
        lblStuffList[2] = GameUtility.FindDeepChild<UILabel>(this.gameObject, "stuff3Icon/text");
        coinIcons.Add(lblStuffList[0].transform.parent.GetComponent<TweenScale>());
        coinIcons.Add(lblStuffList[1].transform.parent.GetComponent<TweenScale>());
        coinIcons.Add(lblStuffList[2].transform.parent.GetComponent<TweenScale>());
        shenglidibu = GameUtility.FindDeepChild(this.gameObject, "jiangli").gameObject;
		fireworks = GameUtility.FindDeepChild(this.gameObject, "jiangli/win_effect").gameObject;
        btnGo = GameUtility.FindDeepChild(this.gameObject, "Fail/goButton").gameObject;
        btnBuyStar = GameUtility.FindDeepChild(this.gameObject, "Fail/vipButton").gameObject;
		gameOver = GameUtility.FindDeepChild(this.gameObject, "GameOver").gameObject;
		gameOver.SetActive(false);
        difficult = GameUtility.FindDeepChild(this.gameObject, "GameOver/btnDifficult").gameObject;
        difficult.SetActive(false);
        effectUIBoomRoot = GameUtility.FindDeepChild(this.gameObject, "GameOver/Effect").gameObject;
        // The go button tears down the battlefield model, its controller and pooled prefabs before
        // asking for a scene change.
        UIEventListener.Get(btnGo).onClick = (go) =>
        {
            ModelBattlefield.Instance.DestorySelf();
            ManagerController.Instance.ReleaseCTR((int)ManagerController.CtrIndex.CtrIndex_Battlefield);
            AssetPrefabFactory.Instance.Clean();
            NotifyManager.RaiseEvent(EventTypes.ChangeSceneBegin, SceneNames.SceneLevel, "MilitaryUpgrade2");
        };
        UIEventListener.Get(btnBuyStar).onClick = (go) =>
        {
        	UIManager.GetInstance().ShowWindow(WindowID.WindowID_VipPanel);
        };
        UIEventListener.Get(difficult).onClick = (go) =>
        {
            ManagerBattlefield.Instance.ReturnUILevel();
        };
    }

    public bool Result(int star)
    {
		gameObject.SetActive(true);
		// Star records are stored per level; outside general mode the key is offset by 2000, so
		// level 7 is saved under "2007".
		int levelId = ToolSingleton<LevelManager>.Instance.CurrentLevel;
		if (UILevelWindow.IsGeneral())
		{
			levelId = levelId;
		}
		else
		{
			levelId = 2000 + levelId;
		}
        // A value of -1 means the level has never been won.
        int recordStar = PlayerPrefs.GetInt(levelId.ToString(), -1);
        // Rewards from an earlier result are destroyed before new ones are added.
        foreach (Transform item in grid.transform)
        {
            DestroyObject(item.gameObject);
        }
		effectUIBoomRoot.SetActive(false);
		fireworks.SetActive(false);
		gameOver.SetActive(false);
        difficult.SetActive(false);
        // On a loss nothing is written to PlayerPrefs. The VIP button appears only for non-VIP
        // players at normal level 10 or higher, and the go button only when an upgrade is
        // possible; both paths return false.
        if (!ModelBattlefield.Instance.modelBattle.CastleWin)
        {
			// Level numbers are reported one-based.
			CallDeviceAPI.GetInStance().LevelFail((ToolSingleton<LevelManager>.Instance.CurrentLevel + 1).ToString(), "失败");
            objFail.SetActive(true);
            objWin.SetActive(false);
            lblDiamondCount.text = string.Empty;
            winStars.SetCount(0);
			ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/battle_lost");
            shenglidibu.SetActive(false);
            btnBuyStar.SetActive(PlayerPrefs.GetInt("VIP", 0) == 0 && LevelManager.Instance.GetNormalAcLevel() >= 10);
            btnGo.SetActive(ConstantFun.CanUpgradeMilitary());
			return false;

        }
		CallDeviceAPI.GetInStance().LevelWin((ToolSingleton<LevelManager>.Instance.CurrentLevel + 1).ToString());
        shenglidibu.SetActive(true);
		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/battle_win");
        winStars.SetCount(star);
        objFail.SetActive(false);
        fireworks.SetActive(true);
		foreach (Transform child in fireworks.transform)
		{
			// Firework children are moved onto the Military layer.
			child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
		}
        objWin.SetActive(true);
		
		// The first win grants the win reward as well as the star reward; later wins grant only
		// the star reward.
		if(recordStar == -1)
		{
			ModelBattlefield.Instance.modelBattle.GetStarReward(0,star);
			ModelBattlefield.Instance.modelBattle.GetWinReward();
		}
		else
		{
			ModelBattlefield.Instance.modelBattle.GetStarReward(0,star);
		}
		
		// The record only grows: a two-star replay after a three-star clear keeps 3.
		if (star>recordStar)
			PlayerPrefs.SetInt(levelId.ToString(),star);
		
		// Reward icons start hidden and are revealed by ShowReward.
		diamondIcon.transform.gameObject.SetActive(false);
        lblDiamondCount.text = string.Format("+{0}", ModelBattlefield.Instance.modelBattle.reward.diamond);
        foreach (var pair in ModelBattlefield.Instance.modelBattle.reward.dctLevelRewardItem)
        {
            AddItemReward(pair.Key, pair.Value);
        }
        grid.transform.gameObject.SetActive(false);
		// Gold earned is costGold plus robbedGold, added to the balance kept under key 50001.
		int earnedGold = ModelBattlefield.Instance.modelBattle.costGold;
		earnedGold += ModelBattlefield.Instance.modelBattle.reward.robbedGold;
		int goldId = (int)ShopItemID.ShopItem_Money;
		int goldBalance = PlayerPrefs.GetInt(goldId.ToString(), 0);
		goldBalance += earnedGold;
		PlayerPrefs.SetInt(goldId.ToString(), goldBalance);
		lblGoldCount.transform.parent.gameObject.SetActive(false);
		lblGoldCount.text = earnedGold.ToString();
		NotifyManager.RaiseEvent(EventTypes.GoldUpdate);
		int index = 0;
		List<int> stuffIds = new List<int>(ModelBattlefield.Instance.modelBattle.reward.dctMat.Keys);
        // Each material in dctMat fills the next of the three labels with its count and icon; any
        // unused label is set to "0" and stays hidden.
        for (int cnt = ModelBattlefield.Instance.modelBattle.reward.dctMat.Count; index < cnt; index++)
        {
			lblStuffList[index].transform.parent.gameObject.SetActive(false);
            lblStuffList[index].text = ModelBattlefield.Instance.modelBattle.reward.dctMat[stuffIds[index]].ToString();
			lblStuffList[index].transform.parent.GetComponent<UISprite>().spriteName = StuffExchange.Instance().get(stuffIds[index] - 50001, "icon");
        }
        for (int i = index; i < 3; i++)
        {
            lblStuffList[i].text = "0";
            lblStuffList[i].transform.parent.gameObject.SetActive(false);
        }
		
		var template_castle_map = CsvManager.Instance.GetData<TemplateCastleMap>(ModelBattlefield.Instance.CurEditBattlefield);
        int staminaId = (int)ShopItemID.ShopItem_Stamina;
        int stamina = PlayerPrefs.GetInt(staminaId.ToString(), 0) ;
        // The castle map's Limit is subtracted from the stored stamina after a win.
        stamina -= template_castle_map.Limit;
        PlayerPrefs.SetInt(staminaId.ToString(),stamina);
        // PassLevel runs before the max-level check, so the check sees the level after it is
        // passed.
        LevelManager.Instance.PassLevel();
		if (LevelManager.Instance.CurrentLevel == LevelManager.Instance.GetMaxLevel())
		{
			effectUIBoomRoot.SetActive(true);
			foreach (Transform child in effectUIBoomRoot.transform)
			{
				child.gameObject.layer = LayerMask.NameToLayer(Layers.Military.ToString());
			}
			gameOver.SetActive(true);
            // The difficulty button is offered only in general mode.
            difficult.SetActive(UILevelWindow.IsGeneral());
		}
		return false;
    }

    private void AddItemReward(int id, int count)
    {
        // Rewards with no missile table row are skipped.
        TemplateMissile data = CsvManager.Instance.GetData<TemplateMissile>(id.ToString());
        if (null == data)
        {
            return;
        }
        GameObject go = NGUITools.AddChild(grid.gameObject, itemPrefab);
        go.SetActive(true);
        RechargeItem item = go.GetComponent<RechargeItem>();
        item.Init(data.picturePath, count.ToString());
    }

    public void ShowReward()
    {
        coinIcons.ApplyAllItem((a) =>
        {
            a.gameObject.SetActive(true);
            a.ResetToBeginning();
            a.PlayForward();
        });
        // The diamond tween has priority: the item grid plays here only when there are no
        // diamonds, and otherwise AniDiamondEnd starts it.
        if (ModelBattlefield.Instance.modelBattle.reward.diamond > 0)
        {
            diamondIcon.ResetToBeginning();
            diamondIcon.transform.gameObject.SetActive(true);
            diamondIcon.PlayForward();
        }
        else if (ModelBattlefield.Instance.modelBattle.reward.dctLevelRewardItem.Count > 0)
        {
            awardGrid.ResetToBeginning();
            grid.transform.gameObject.SetActive(true);
            awardGrid.PlayForward();
        }
    }

    public void AniDiamondEnd()
    {
        // Plays the item grid after the diamond tween so that the two do not animate at once.
        if (ModelBattlefield.Instance.modelBattle.reward.dctLevelRewardItem.Count > 0)
        {
            awardGrid.ResetToBeginning();
            grid.transform.gameObject.SetActive(true);
            awardGrid.PlayForward();
        }
    }
}
