using UnityEngine;

/// <summary>
/// ゲーム再生時にゲーム実行(30個まで同時に鳴らせる仕様)
/// </summary>
public class GamePlaySe : MonoBehaviour 
{
	//0からスタート、再生しないならUI_SE_IDを使用する
	public int seIndex;

	//初期表示にてSE鳴らすか。。
	public bool startPlaySe;

	/// <summary>
	/// SEを再生させる
	/// </summary>
	public void PlaySe()
	{
		// Plays the configured index, counting from 0.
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
		// Plays once on Start only when startPlaySe is set; otherwise PlaySe must be called from
		// outside.
		if(startPlaySe)
		{
			PlaySe ();
		}
	}


}
