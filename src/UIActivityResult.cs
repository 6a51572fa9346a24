/*
 * Shows the outcome of an activity battle as a popup that slides in with a TweenPosition. Once the
 * slide finishes, it reads the finished target count from the game window and applies it as a star
 * result. A win shows victory, the stars and any reward, and stores the best star count under the
 * same type + difficulty key that DifficultItem reads. It also adds gold and item rewards to
 * PlayerPrefs and deducts stamina. A loss shows failure with no reward, and the exit and restart
 * buttons hand control to ManagerActivity.
 */
using Core.MVC;
using UnityEngine;

public class UIActivityResult : UIBaseWindow, IWindowAnimation
{
	#region 初始化

	/// <summary>
	/// Looked up lazily on the first animation; ResetAnimation does nothing until then.
	/// </summary>
	private TweenPosition _tween;

	private GameObject _btnExit;

	private GameObject _btnRestart;

	private Transform _gameTarget;

	/// <summary>
	/// Copy of the scene's target panel from the last win; the next ShowWindow destroys it so that
	/// copies do not pile up.
	/// </summary>
	private Transform _cloneTarget;

	private GameObject _reward;

	private UILabel _percent;
	private UILabel _stuffNum;
	private UISprite _stuffIcon;
	private UILabel _goldNum;

	private BattleStatisticStar _star;

	private GameObject _victory;

	private GameObject _fail;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_ActivityResult;
		base.InitWindowOnAwake();

		InitWindowData();



		_btnExit = GameUtility.FindDeepChild(gameObject, "BtnReturn").gameObject;
		_btnRestart = GameUtility.FindDeepChild(gameObject, "Restart").gameObject;

		_gameTarget = GameUtility.FindDeepChild(gameObject, "GameTarget");

		_reward = GameUtility.FindDeepChild(gameObject, "jiangli").gameObject;
		_percent = GameUtility.FindDeepChild<UILabel>(gameObject, "jiangli/percent");
		_stuffNum = GameUtility.FindDeepChild<UILabel>(gameObject, "jiangli/stuff1Icon/text");
		_stuffIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "jiangli/stuff1Icon");
		_goldNum = GameUtility.FindDeepChild<UILabel>(gameObject, "jiangli/goldIcon/text");

		_star = GameUtility.FindDeepChild<BattleStatisticStar>(gameObject, "StarWin");
		_victory = GameUtility.FindDeepChild(gameObject, "Victory").gameObject;
		_fail = GameUtility.FindDeepChild(gameObject, "Fail").gameObject;

		UIEventListener.Get(_btnExit).onClick = (go) =>
		{ManagerActivity.Instance.ReturnUIActivity();};

		UIEventListener.Get(_btnRestart).onClick = (go) =>
		{ManagerActivity.Instance.Restart();};
	}

	public override void InitWindowData()
	{
		base.InitWindowData();

		windowData.WindowType = UIWindowType.PopUp;

		windowData.WindowShowMode = UIWindowShowMode.DoNothing;

		windowData.WindowColliderMode = UIWindowColliderMode.WithBg;


	}

	#endregion

	#region 显示隐藏

	public override void ShowWindow(object userData = null)
	{
		// Rewinds the tween before showing, so PlayForward starts from the beginning on every
		// showing after the first.
		ResetAnimation();

		base.ShowWindow(userData);
		if (_cloneTarget != null)
		{
			Destroy(_cloneTarget.gameObject);
		}

		if (ModelBattlefield.Instance.modelBattle.CastleWin)
		{
			Transform target = GameObject.Find("TopRight/GameTarget").transform;
			_cloneTarget = Instantiate(target) as Transform;
			_cloneTarget.parent = _gameTarget;
			_cloneTarget.localPosition = Vector3.zero;
			_cloneTarget.localRotation = _gameTarget.localRotation;
			_cloneTarget.localScale = _gameTarget.localScale;
		}

		// Stars, rewards and stamina change only after the slide-in ends, and isAnimationIng is
		// cleared only then.
		EnterAnimation(() =>
		{
			UIGame gameUi = (UIGame)UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Game);
			int star = gameUi.GameTarget.GetTargetFinishCount();

			gameUi.HideCountdown();
			Result(star);

			isAnimationIng = false;
		});
	}



	public override void HideWindow(System.Action finishCallback)
	{
		isAnimationIng = true;
		QuitAnimation(() =>
		{
			isAnimationIng = false;
			NGUITools.SetActive(gameObject, false);
			if (finishCallback != null)
			{
				finishCallback();
			}
		});
	}

	#endregion

	#region 动画

	public void EnterAnimation(EventDelegate.Callback callback)
	{
		if (_tween == null)
		{
			_tween = gameObject.GetComponent<TweenPosition>();
		}

		_tween.PlayForward();

		// Set replaces any earlier onFinished callback, so the quit callback never also runs the
		// enter one.
		EventDelegate.Set(_tween.onFinished, callback);

	}

	public void QuitAnimation(EventDelegate.Callback callback)
	{
		if (_tween == null)
		{
			_tween = gameObject.GetComponent<TweenPosition>();
		}

		_tween.PlayReverse();

		EventDelegate.Set(_tween.onFinished, callback);
	}

	public void ResetAnimation()
	{
		if (_tween != null)
		{
			_tween.ResetToBeginning();
		}
	}

	#endregion


	/// <summary>
	/// Returns at once when Result hid the reward, which happens with zero stars. The multiplier is
	/// onePercent for 1 star, twoPercent for 2 and 1 otherwise. For example, goldReward 500 with
	/// onePercent 0.6 shows 60% and adds 300, truncated toward zero.
	/// </summary>
	private void GetReward(int percent)
	{
		if (!_reward.activeSelf)
		{
			return ;
		}

		int type = ToolSingleton<ManagerGameState>.Instance.TeamID;
		int dif = ToolSingleton<ManagerGameState>.Instance.TeamLevel;

		// Keeps only the best star count for this type + difficulty key.
		int count = PlayerPrefs.GetInt((type + dif).ToString(), 0);
		if (percent > count)
		{
			PlayerPrefs.SetInt((type + dif).ToString(), percent);
		}

		float per = 1.0f;

		if (percent == 1)
		{
			per = ActivityConfig.Instance().getFloat(type, dif, "onePercent");
		}
		else if (percent == 2)
		{
			per = ActivityConfig.Instance().getFloat(type, dif, "twoPercent");
		}

		_percent.text = ((int) (per*100f)).ToString() + "%";

		int goldCount = ActivityConfig.Instance().getInt(type,dif, "goldReward");
		float gold = (float) goldCount*per;
		_goldNum.text = ((int) gold).ToString();
		PlayerPrefs.SetInt(50001.ToString(),PlayerPrefs.GetInt(50001.ToString(), 0) + (int)gold);
		NotifyManager.RaiseEvent(EventTypes.GoldUpdate);


		// stuffReward is "id<count". The icon row is id - 50001, and the truncated count is added
		// under key id, so "50003<10" at 0.6 adds 6 to key "50003".
		string[] stuffArray = ActivityConfig.Instance().get(type, dif,"stuffReward").Split('<');
		_stuffIcon.spriteName = StuffExchange.Instance().get(int.Parse(stuffArray[0]) - 50001,"icon");
		float stuffCount = int.Parse(stuffArray[1])*per;

		_stuffNum.text = ((int)stuffCount).ToString();
		PlayerPrefs.SetInt(stuffArray[0],PlayerPrefs.GetInt(stuffArray[0], 0) + (int)stuffCount);
	}

	/// <summary>
	/// percent is the star count; on a loss it is ignored and zero stars show.
	/// </summary>
	private void Result(int percent)
	{
		if (!ModelBattlefield.Instance.modelBattle.CastleWin)
		{
			_fail.SetActive(true);
			_victory.SetActive(false);
			_star.SetCount(0);
			ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/battle_lost",null);
			_reward.SetActive(false);
			return;

		}

		ToolSingleton<ManagerSound>.Instance.PlaySound("Sound/battle/battle_win",null);

		_star.SetCount(percent);

		_fail.SetActive(false);
		_victory.SetActive(true);

		_reward.SetActive(percent > 0);

		GetReward(percent);

		// Stamina is deducted only on a win, after the reward, by the staminaByWin of the team and
		// level held in ManagerGameState.
		int staminaKey = 55001;

		int staminaCount = PlayerPrefs.GetInt(staminaKey.ToString(), 0);

		staminaCount -= ActivityConfig.Instance().getInt(ToolSingleton<ManagerGameState>.Instance.TeamID, ToolSingleton<ManagerGameState>.Instance.TeamLevel, "staminaByWin");
		
		PlayerPrefs.SetInt(staminaKey.ToString(), staminaCount);
		
		

	}




}
