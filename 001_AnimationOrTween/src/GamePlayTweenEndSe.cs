using UnityEngine;

/// <summary>
/// ゲーム再生時にゲーム実行(30個まで同時に鳴らせる仕様)
/// </summary>
public class GamePlayTweenEndSe : MonoBehaviour 
{
	//0からスタート、再生しないならUI_SE_IDを使用する
	public int seIndex;

	//再生終了時に再生
	public UITweener endTween;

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
		// With no tween assigned, this component never plays on its own.
		if (endTween != null)
		{
			// Adds a finish callback to the tween; a tween that replays fires PlaySe again each
			// time.
			endTween.AddOnFinished (PlaySe);
		}
	}

	/// <summary>
	/// デバッグ用のやつ（実用は使用しないでね）
	/// </summary>
	[ButtonAttribute("PlaySe", "SE再生")]
	[SerializeField]
	int debugButton1;
}
