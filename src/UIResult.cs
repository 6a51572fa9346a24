/*
 * Battle result pop-up that slides its Battle panel in and out with one TweenPosition. Awake setup
 * wires return, next level and restart to the battlefield manager, and strategy to the strategy
 * window. Each show fills the result from the game window's target count and picks which buttons
 * to offer from the level limits and the castle win. On a win it also copies the game's target
 * marker into the panel. Rewards, guidance and the result event wait until the slide-in finishes.
 */
using UnityEngine;

public class UIResult : UIBaseWindow, IWindowAnimation {
    private TweenPosition animation;
    private GameObject battle;
    private BattleResult result;

    private GameObject btnReturn;
    private GameObject btnShare;
    private GameObject btnNextLevel;
    private GameObject btnRestart;
    private GameObject btnStrategy;

    private Transform TargetGame;
    private Transform OldCheck;
    private GameObject GuidanceTrigger;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Result;
        base.InitWindowOnAwake();
        InitWindowData();

        battle = GameUtility.FindDeepChild(gameObject, "Battle").gameObject;
        result = battle.GetComponent<BattleResult>();
        // InitOnAwake runs only here; ShowWindow later calls just Result and ShowReward on this
        // component.
        result.InitOnAwake();

        btnReturn = GameUtility.FindDeepChild(gameObject, "Battle/BtnReturn").gameObject;
        btnShare = GameUtility.FindDeepChild(gameObject, "Battle/share").gameObject;
        btnNextLevel = GameUtility.FindDeepChild(gameObject, "Battle/NextLevel").gameObject;
        btnRestart = GameUtility.FindDeepChild(gameObject, "Battle/Restart").gameObject;
        TargetGame = GameUtility.FindDeepChild(gameObject, "Battle/GameTarget");
        GuidanceTrigger = GameUtility.FindDeepChild(gameObject, "Battle/guidance").gameObject;


        btnStrategy = GameUtility.FindDeepChild(gameObject, "Battle/BtnStrategy").gameObject;

        UIEventListener.Get(btnReturn).onClick = delegate (GameObject go) {
            ManagerBattlefield.Instance.ReturnUILevel();
        };

        UIEventListener.Get(btnNextLevel).onClick = delegate (GameObject go) {
            ManagerBattlefield.Instance.NextLevel();
        };

        UIEventListener.Get(btnRestart).onClick = delegate (GameObject go) {
            ManagerBattlefield.Instance.Restart();
        };

        UIEventListener.Get(btnShare).onClick = delegate (GameObject go) {

        };

        UIEventListener.Get(btnStrategy).onClick = delegate (GameObject go) {
            ShowWindowData data = new ShowWindowData();
            data.objUserData = LevelManager.Instance.CurrentLevel;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Strategy, data);
        };
    }

    public void ShareInfomation()
    {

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
        // Rewinds the tween before showing so that it slides in from the start. On the first show
        // nothing is cached yet, so this does nothing.
        ResetAnimation ();
        base.ShowWindow (data);

        GuidanceTrigger.SetActive(false);

		// The cast throws if the window registered under WindowID_Game is not a UIGame.
		UIGame gameUI = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);

		result.Result (gameUI.GameTarget.GetTargetFinishCount());
		gameUI .HideCountdown();
		// A next level needs a win and a current level below the maximum. For example,
		// CurrentLevel 4 with a maximum of 10 and a win gives true.
		bool isNext = (LevelManager.Instance.CurrentLevel < LevelManager.Instance.GetMaxLevel()) && ModelBattlefield.Instance.modelBattle.CastleWin;
        if (UILevelWindow.IsGeneral())
        {
			btnNextLevel.SetActive(isNext);
        }
        else
        {
            // Outside general mode, the next button also needs CurrentLevel below
            // GetNormalAcLevel. With level 4 and acLv 4 it stays hidden even after a win.
            int acLv = LevelManager.Instance.GetNormalAcLevel();
            btnNextLevel.SetActive(isNext&&LevelManager.Instance.CurrentLevel < acLv);
        }
		// The previous show's copied marker is destroyed first, so copies don't pile up under
		// TargetGame.
		if(OldCheck!=null){
			GameObject.DestroyObject(OldCheck.gameObject);
		}
		if(ModelBattlefield.Instance.modelBattle.CastleWin)
		{
			// On a win, the marker found in the scene is cloned and parented under TargetGame at
			// its origin, with TargetGame's rotation and scale.
			Transform newCheckMark =  GameObject.Find("TopRight/GameTarget").transform;
			OldCheck = GameObject.Instantiate(newCheckMark) as Transform;
			OldCheck.parent = TargetGame;
			OldCheck.localPosition = Vector3.zero;
			OldCheck.localRotation = TargetGame.localRotation;
			OldCheck.localScale = TargetGame.localScale;
    }

        // The game window's own target display is hidden after the copy is made.
        gameUI.GameTarget.gameObject.SetActive(false);

        // Strategy appears only in general mode, when there is no next level and the castle offers
        // a strategy.
        btnStrategy.SetActive(UILevelWindow.IsGeneral() && !isNext && ModelBattlefield.Instance.modelCastle.IsStrategy());

        EnterAnimation(() => {
            result.ShowReward();
            // Guidance shows only while GetNormalAcLevel is 2 or less.
            GuidanceTrigger.SetActive(LevelManager.Instance.GetNormalAcLevel () <= 2);
            isAnimationIng = false;
            // ActivityGuidance reads 0 when unset, so ShowGameResult fires on every win until that
            // key holds another value.
            int value = PlayerPrefs.GetInt ("ActivityGuidance", 0);
            if (value == 0 && ModelBattlefield.Instance.modelBattle.CastleWin)
            {
                Core.MVC.NotifyManager.RaiseEvent(EventTypes.ShowGameResult, 1);
            }
        });
    }

    public override void HideWindow(System.Action onFinish)
    {
        isAnimationIng = true;
        QuitAnimation(() =>
        {
            isAnimationIng = false;
            NGUITools.SetActive(gameObject, false);
            if (onFinish != null)
                onFinish();
        });
    }

    public void EnterAnimation(EventDelegate.Callback onComplete)
    {
        if (animation == null)
        {
            animation = battle.GetComponent<TweenPosition>();
        }

        animation.PlayForward();

        EventDelegate.Set(animation.onFinished, onComplete);
    }

    public void QuitAnimation(EventDelegate.Callback onComplete)
    {
        if (animation == null)
        {
            animation = battle.GetComponent<TweenPosition>();
        }

        animation.PlayReverse();

        EventDelegate.Set(animation.onFinished, onComplete);
    }

    public void ResetAnimation()
    {
        if (animation != null)
        {
            animation.ResetToBeginning();
        }
    }
}
