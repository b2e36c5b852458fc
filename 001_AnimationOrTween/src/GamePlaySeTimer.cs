using UnityEngine;

/// <summary>
/// ゲーム再生時にゲーム実行(30個まで同時に鳴らせる仕様)
/// </summary>
public class GamePlaySeTimer : MonoBehaviour 
{
	//0からスタート、再生しないならUI_SE_IDを使用する
	public int seIndex;

	//初期表示にてSE鳴らすか。。
	public bool loop;
	public float time = 1;

	//遅れて再生するようのタイマー
	GameTimer timer = new GameTimer();

	/// <summary>
	/// SEを再生させる
	/// </summary>
	public void PlaySe()
	{
		SoundManager.Instance.PlaySE (seIndex);
	}

	/// <summary>
	/// SEをとめるが、30個以上ならとまらず
	/// </summary>
	public void StopSe()
	{
		SoundManager.Instance.StopSE ();
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
		// The delay is read once here, so changing time later does not affect the running timer.
		timer.LimitTime = time;
	}

	void Update()
	{
		if(timer.Update())
		{
			PlaySe ();

			if(!loop)
			{
				// Removes only this component, not the GameObject, so a one-shot plays exactly
				// once.
				Destroy(this);
			}
		}
	}
}
