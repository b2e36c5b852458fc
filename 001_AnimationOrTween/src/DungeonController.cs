/*
 * Fades out, moves the stored battle data into BaseGameBattle and looks for the open quest of the
 * current section. If one is found, it disables clicks, advances the tutorial unless tutorialPoint
 * is 3, and starts the battle on GameCore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コントローラー社(会社)ダンジョン
/// </summary>
public class DungeonController : BaseDungeonController
{
	// バトルページ.
	public override IEnumerator Lobby(){
		
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// 表示更新
		GameCore.instance.Refresh(false);
		
		// waiting for process
		yield return null;
		
		// バトルデータ移行 .
		// paramにローカルストレージに設定しているバトルデータを移行する .
		BaseGameBattle.InitDungeonBegin ();
		
		// waiting for process
		yield return null;
		
		//---------------------------------
		List<MasterQuestModel> opens = BaseGameBattle.opens;
		// When no open quest matches, Find returns null, so no battle starts and only the fade-in
		// follows.
		MasterQuestModel masterQuest = opens.Find( x => (x.section == BaseGameBattle.nowSection));
		if (masterQuest != null) {
			
			// クリック無効
			GameCore.instance.ActiveClick(false);
			
			// tutorial -------------------
			if ( UserModel.myUser.tutorialPoint != 3 ) {
				// チュートリアルフラグ変更
				SingletonMonoBehaviour<GameManager>.Instance.TutorialNext();
			}
			
			// This is not awaited; the loop below waits on the loading indicator instead.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(masterQuest));
		}
		
		// 読み込み完了まち
		while ( GameCore.instance.IsActiveNowLoad () ) {
			yield return null;
		}
		
		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
	}
}
