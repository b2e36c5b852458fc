/// <summary>
/// ゲームタイマー
/// 逆さ時計的な（目標にあるところから0にする）な機能
/// </summary>
public class GameTimer 
{
	//呼び出しデリゲートクラス
	public delegate void FireDelegate();
	/// <summary>
	/// Multicast delegate: setCallBack replaces all callbacks, addCallBack appends one more.
	/// </summary>
	FireDelegate callBacks;
	bool isEnable = true;

	/// <summary>
	/// 現在終了
	/// </summary>
	/// <value>The current time.</value>
	public float CurrentTime{get;set;}

	/// <summary>
	/// 残存時間
	/// </summary>
	/// <value>The remaining time.</value>
	public float RemainingTime
	{
		// Example: LimitTime 3 and CurrentTime 1.2 give 1.8 remaining.
		get { return LimitTime - CurrentTime; }
		set { CurrentTime = LimitTime - value; }
	}

	/// <summary>
	/// リミット期限
	/// </summary>
	/// <value>The limit time.</value>
	public float LimitTime{get;set;}

	/// <summary>
	/// リアルタイムでやるやつかに使用
	/// </summary>
	/// <value>The is real time.</value>
	public bool IsRealTime{get;set;}

	/// <summary>
	/// コールバック関数を設定
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public void setCallBack(FireDelegate callback)
	{
		callBacks = callback;
	}

	/// <summary>
	/// コールバック関数を加算
	/// </summary>
	/// <param name="callBack">Call back.</param>
	public void addCallBack(FireDelegate callback)
	{
		callBacks += callback;
	}

	public bool IsEnable
	{
		get { return isEnable; }
		set
		{
			isEnable = value;
			// Disabling also zeroes the elapsed time, so re-enabling starts a full count again.
			if (!value)
			{
				ResetTime();
			}
		}
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameTimer()
	{
		IsRealTime = false;
	}
	
	public GameTimer( bool realTime, float limitTime )
	{
		IsRealTime = realTime;
		LimitTime = limitTime;
	}

	/// <summary>
	/// 時間リセット
	/// </summary>
	public void ResetTime()
	{
		CurrentTime = 0;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public bool Update()
	{
		if (IsEnable)
		{
			if (IsRealTime)
			{
				// Real-time timers ignore Time.timeScale and keep counting while paused.
				CurrentTime += UnityEngine.Time.unscaledDeltaTime;
			}
			else
			{
				CurrentTime += UnityEngine.Time.deltaTime;
			}
			
			if (CurrentTime >= LimitTime)
			{
				// The overshoot is dropped: with LimitTime 1 and a frame that reaches 1.05, the
				// next cycle starts at 0, not 0.05.
				ResetTime();

				if (callBacks != null)
				{
					callBacks();
				}
				// True only on the frame the limit is reached, and the callbacks have already run
				// by then.
				return true;
			}
			return false;
		}
		return false;
	}
}
