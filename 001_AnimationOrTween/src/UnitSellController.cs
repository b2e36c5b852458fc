/*
 * Runs the unit-selling flow as coroutines. List fades out, rebuilds the main object and builds
 * the sell screen under it. Confirm opens a confirmation window. Execute posts the ids in
 * GameValue.selectList to the sell API, stores the returned user data, empties the selection and
 * runs List again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitSellController : CommonController
{
    //ユニット売却画面を表示する処理
    public IEnumerator List()
    {
		GameCore.instance.ActiveClick (false);

		//フェードアウトの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

		//メインオブジェクトを再構築して親子下に売却画面を作成
		GameCore.instance.Refresh (false);

		yield return null;

		UnitSellPageAction.Create(GameCore.instance.Main, GameValue.Layer.base_const);

		//フェードインの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick (true);
    }

	//選択したユニットを売却するかの確認画面を表示　
	public IEnumerator Confirm()
	{
		GameCore.instance.ActiveClick (false);

		yield return null;

		//売却確認画面の表示を行う
		UnitSellConfirmAction.Create(GameValue.Layer.confirm);

		GameCore.instance.ActiveClick (true);
	}

	//選択したユニット達を売却
	public IEnumerator Execute()
	{
		GameCore.instance.ActiveClick (false);

		GameApi api = new GameApi ();
		//売却のapiへアクセス
		api.AddParam ("scene", "unit/sell");
		api.AddParam ("game_key", GameValue.gameKey);
		//売却申請を行ったユニットをapiに渡す
		for (int i = 0; i < GameValue.selectList.Count; ++i) {
			// Parameter names are numbered from 1, so a selection of [12, 40] sends
			// user_unit_id_1=12 and user_unit_id_2=40.
			var nameIndex = i + 1;
			api.AddParam ("user_unit_id_" + nameIndex, GameValue.selectList [i]);
		}
		//apiを送信
		yield return StartCoroutine (ExecuteAndNowLoad (api));
		//エラーとメンテナンスチェック
		var result = CheckErrorStatusAndMaintenance (api);
		// A null result ends the coroutine before the selection is cleared, and the error dialog
		// is skipped while GameApi.isMaintenance is set.
		if (result == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "ユニット売却に失敗しました", "閉じる", GameValue.Layer.warning_high);
			}
			yield break;
		}
		//売却完了後データセット
		GameValue.SetDataForUser (result);

		yield return null;

		//売却後のデータ通信
		yield return GameCore.instance.StartCoroutine (GameData.JunctionForUser (result));
		//選択したユニット達を初期化
		GameValue.selectList = new List<int> ();
		//SE
		SoundManager.Instance.PlaySE(11);
        // List is restarted only after the new user data is applied and the selection is emptied.
        yield return null;
        //ユニット選択画面のデータ読み込みへ
        StartCoroutine (List ());
	}
}
