/*
 * Keeps one GameManager alive across scene loads. It holds battle tuning values set in the
 * inspector, battle feature flags and a tutorial step counter, and it owns the AP local push
 * notification. Awake fetches and initializes the LocalNotificationObject on the same GameObject,
 * and Start needs it because it cancels the AP notification straight away. Start then arms a
 * one-second GameTimer that Update ticks every frame, and each expiry runs
 * CallbacCancelApNotification to compare AP with the previous tick. The tutorial methods read
 * UserModel.myUser and hand the step changes to TutorialController coroutines started on GameCore.
 */
using UnityEngine;
using System.Collections;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	//ローカルプッシュ通知にて使用
	const int LOCAL_NOTIFICATION_AP_ID = 1;

	/// <summary>
	/// Unity serializes these public tuning values, so values set in the inspector override these
	/// defaults.
	/// </summary>
	public float battleStartPhasePrevWait = 0.5f;
	public float battleStartPhaseStartFadeTime = 1;
	public float battleStartPhaseFadeWait = 2;
	public float battleStartPhaseEndFadeTime = 0.4f;

	public float battleEndUnitChangeWaitTimeMin = 1.1f;
	public float battleEndUnitChangeWaitTimeMax = 1.3f;
	public float battleEndChangeWaitTime;

	public float battleEnemyPosYDiff = 10;

	public int battleEnemyHpMaxSize = 130;

	//自殺防止用のやつ
	public bool isEnableMissionClear = true;

	bool _isDamageHealSp;
	bool _isBattleStartSpMax;
	bool _isEnemyDeadHealSp;
	/// <summary>
	/// Only this flag and _isAttackHealSp start out true; the other flags start out false.
	/// </summary>
	bool _isNonAttacEffectkWait = true;
	bool _isPhaseEnableSpeed;
	bool _isSp0BalloonShow;
	bool _isAttackHealSp = true;

	LocalNotificationObject localNotification;



	/// <summary>
	/// The timer uses scaled time because IsRealTime defaults to false, so a timeScale of 0 also
	/// stops the AP check.
	/// </summary>
	GameTimer timer = new GameTimer();
	public float debugProcessTime;
	
	public bool isEffectActionRealTime;
	public bool isEffectTimeScale;

	public bool isDamageHealSp 			{ get{ return _isDamageHealSp; } 			set{ _isDamageHealSp = value; } }
	public bool isBattleStartSpMax 		{ get{ return _isBattleStartSpMax; } 		set{ _isBattleStartSpMax = value; } }
	public bool isEnemyDeadHealSp 		{ get{ return _isEnemyDeadHealSp; } 		set{ _isEnemyDeadHealSp = value; } }
	public bool isNonAttacEffectkWait 	{ get{ return _isNonAttacEffectkWait; } 	set{ _isNonAttacEffectkWait = value; } }
	public bool isPhaseEnableSpeed 		{ get{ return _isPhaseEnableSpeed; } 		set{ _isPhaseEnableSpeed = value; } }
	public bool isSp0BalloonShow 		{ get{ return _isSp0BalloonShow; } 			set{ _isSp0BalloonShow = value; } }

	/// <summary>
	/// SPヒール有無
	/// </summary>
	public bool IsAttackHealSp
	{
		get{ return _isAttackHealSp; }
		set{ _isAttackHealSp = value; }
	}

	/// <summary>
	/// チュートリアル状態（表示種類判別用）
	/// </summary>
	public int tutorialState;

	protected override void Awake()
	{
		base.Awake();
		// This must run before Start, which calls CancelApNotification through this reference;
		// without the component that call fails.
		localNotification = GetComponent<LocalNotificationObject>();
		localNotification.Initialize();
	}
	void OnDestroy()
	{
	}
	void OnApplicationQuit()
	{
	}
	void Start()
	{
		//シーン切り替えでも、破棄しない。
		DontDestroyOnLoad (this.gameObject);

		//APのチェックのため入れｙ
		CancelApNotification ();

		timer.LimitTime = 1;
		// addCallBack appends the handler, so it runs each time the one-second timer wraps, about
		// once per second of game time.
		timer.addCallBack (CallbacCancelApNotification);
	}

	/// <summary>
	/// 毎FrameUpdate処理
	/// </summary>
	void Update()
	{
		timer.Update ();
	}

	/// <summary>
	/// APのローカルプッシュ通知を消去
	/// ただし、ApのIDではなく、すべての消去
	/// </summary>
	int prevNowAp;
	void CallbacCancelApNotification()
	{
		// The notification is cancelled only on a tick where AP changed and is at max. For
		// example, AP going from 49 to 50 at max cancels once, and later ticks still at 50 do
		// nothing. prevNowAp starts at 0, so the first tick also cancels if AP is nonzero and
		// full.
		int nowap = UserModel.myUser.nowAp;
		if (nowap != prevNowAp && UserModel.myUser.isMaxAp)
		{
			CancelApNotification ();
		}

		prevNowAp = nowap;
	}

	/// <summary>
	/// チュートリアルガイドの生成
	/// </summary>
	public bool CreateTutorialGuide(bool isBattle=false)
	{
		if(UserModel.myUser.isTutorial)
		{
			// In battle, the guide appears only at the tutorial points TutorialType accepts;
			// outside battle, any tutorial point creates it. The return value tells whether a
			// guide was made.
			if (isBattle)
			{
				int tutorialPoint = UserModel.myUser.tutorialPoint;
				if(TutorialType.IsCreateBattleGuide(tutorialPoint))
				{
					//根元コンポーネントにDontDestoryOnLoadがつけられているのでGameCore.instance.Mainを使用とする
					TutorialGuideAction.Create(GameCore.instance.Main, 350);
					return true;
				}
			}
			else
			{
				//根元コンポーネントにDontDestoryOnLoadがつけられているのでGameCore.instance.Mainを使用とする
				TutorialGuideAction.Create(GameCore.instance.Main, 350);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// チュートリアル：NEXT
	/// （タグ、タイミング、操作により、目的のチュートリアルに変わります）
	/// </summary>
	public bool TutorialNext()
	{
		if(UserModel.myUser.isTutorial)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
			return true;
		}
		return false;
	}

	/// <summary>
	/// チュートリアル：結果画面用NEXT
	/// （タグ、タイミング、操作により、目的のチュートリアルに変わります）
	/// </summary>
	public IEnumerator TutorialNextResult()
	{
		// From tutorial point 1002 upward the step is skipped; otherwise the caller waits until
		// TutorialController.Next finishes, then for one more frame.
		if(UserModel.myUser.isTutorial && UserModel.myUser.tutorialPoint < 1002)
		{
			yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
		}
		yield return null;
	}
	
	/// <summary>
	/// チュートリアル：状態加算
	/// </summary>
	public void TutorialStateNext()
	{
		tutorialState++;
	}

	/// <summary>
	/// チュートリアル：状態リセット
	/// </summary>
	public void TutorialStateReset()
	{
		tutorialState = 0;
	}

	/// <summary>
	/// チュートリアル：汎用NEXTボタン処理
	/// </summary>
	public void TutorialOnButtonNextProcess()
	{
		// The counter is raised before the checks, so at point 6 the first press after a reset
		// sees state 1 and shows the arrow, and later presses advance the tutorial.
		TutorialStateNext();

		// At points 4 and 5, every press advances the tutorial straight away.
		if(UserModel.myUser.tutorialPoint == 4)
		{
			TutorialNext();
		}
		if(UserModel.myUser.tutorialPoint == 5)
		{
			TutorialNext();
		}
		if(UserModel.myUser.tutorialPoint == 6)
		{
			//汎用がスキル主体になる矢印を生成する
			if(tutorialState == 1)
			{
				GameObject target = CustomGameObject.FindChild(GameCore.instance.Main, 
				                                               "BattleBattle/BottomAnchor/FootPanel/Command/WindowA/UnitSkillSet02/SkillSelect02/UnitSkillSimple");
				TutorialArrowAction.Create(target, 350, 0, 100);
			}
			else
			{
				TutorialNext();
			}
		}
	}

	//Localpush通知-----------------------
	/// <summary>
	/// 現在設定されているaps通知の消去
	/// ただしAPのものではなく、ローカルで設定されたすべての通知を消してしまう。
	/// </summary>
	public void CancelApNotification()
	{
		//データの登録がないけど、登録しないと削除できないので登録する
		localNotification.CancelLocalNotification (LOCAL_NOTIFICATION_AP_ID);
	}

	/// <summary>
	/// AP消費のローカルプッシュ通知を行う。
	/// </summary>
	public void SetApNotification(int time)
	{
		// time is passed as the interval argument. The AP ID is shared with CancelApNotification,
		// so a later cancel removes this notification.
		localNotification.SetLocalNotificationInterval(LOCAL_NOTIFICATION_AP_ID, GameDefine.app_name, "APが最大です！！クエストに出かけよう！", time);
	}

	public void SetLocalNotification(int id,string text,int time)
	{
		// An id of 1 would use the same ID as the AP notification.
		localNotification.SetLocalNotificationInterval(id, GameDefine.app_name, text, time);
	}
}
