/*
 * Coroutine that saves each downloaded master table whose version check passes, then loads every
 * saved master before it starts login. GameCore.ActiveClick(false) runs first, and masterData is
 * cleared only after loading finishes.
 */
using System.Collections;

/// <summary>
/// マスターデータの更新（game/download の後）
/// </summary>
public partial class DownloadController
{
	// バージョンが変わったテーブルは game/download の結果から保存し、
	// 全てのテーブルを保存したファイルから読み込んでログインへ進む
	public IEnumerator MasterData()
	{
		GameCore.instance.ActiveClick(false);

		JsonObject result = GameValue.masterData;
		if (result != null) {
			// テーブルのバージョン一覧
			GameValue.SetDataForInfo(result);
			foreach (InfoTableVersionModel m in InfoTableVersionModel.GetList()) {
				object table = result.GetObject(m.name);
				// Tables missing from the download, or whose CheckNewVersion is false, are
				// skipped, so their saved copy is not changed.
				if (table == null || !m.CheckNewVersion()) {
					continue;
				}
				GameValue.SaveDataForMaster(new JsonObject(table), m.name);
				m.SaveVersion();
				// Yields one frame after each saved table instead of saving them all in one frame.
				yield return null;
			}
		}

		// 保存済みのマスターを読み込む
		yield return GameCore.instance.StartCoroutine(GameValue.LoadDataForAllMaster());
		GameValue.masterData = null;
		GameValue.allMasterDataLoadEnd = true;

		// ログインへ
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
	}
}
