/*
 * Copies server JSON into the local models, one "replace-" section per model. Each model's Replace
 * coroutine is started on GameCore.instance and awaited before the next begins. GameCore.instance
 * must therefore exist, and each step sees the models already updated by the steps before it.
 */
using UnityEngine;
using System.Collections;

public class GameData
{

	/// <summary>
	/// Only the item shop master is replaced here.
	/// </summary>
	public  static IEnumerator ReplaceForMaster(JsonObject jsonObject) {
		//	ショップ
		yield return GameCore.instance.StartCoroutine( MasterItemShopModel.Replace(jsonObject.GetObject("replace-master_item_shop" ) ) );
	}


	/// <summary>
	/// Replaces twelve user models in a fixed order, from dungeon state to gacha counts. A caller
	/// that yields on this gets control back only after all twelve have finished.
	/// </summary>
	public static IEnumerator JunctionForUser(JsonObject jsonObject) {
		//	ダンジョン状況
		yield return GameCore.instance.StartCoroutine( UserDungeonModel.Replace(jsonObject.GetObject("replace-user_dungeon" ) ) );
		//	ユニット
		yield return GameCore.instance.StartCoroutine( UserUnitModel.Replace(jsonObject.GetObject("replace-user_unit" ) ) );
		//	ジョブ
		yield return GameCore.instance.StartCoroutine( UserJobModel.Replace(jsonObject.GetObject("replace-user_job" ) ) );
		//	アイテム
		yield return GameCore.instance.StartCoroutine( UserItemModel.Replace(jsonObject.GetObject("replace-user_item" ) ) );
		//	図鑑
		yield return GameCore.instance.StartCoroutine( UserUnitBookModel.Replace(jsonObject.GetObject("replace-user_unit_book" ) ) );
		//	ショップ
		yield return GameCore.instance.StartCoroutine( UserItemShopModel.Replace(jsonObject.GetObject("replace-user_item_shop" ) ) );
		//	クエスト
		yield return GameCore.instance.StartCoroutine( UserQuestModel.Replace(jsonObject.GetObject("replace-user_quest" ) ) );
		//	ミッション
		yield return GameCore.instance.StartCoroutine( UserMissionModel.Replace(jsonObject.GetObject("replace-user_mission" ) ) );
		//	スキル
		yield return GameCore.instance.StartCoroutine( UserUnitSkillModel.Replace(jsonObject.GetObject("replace-user_unit_skill" ) ) );
		//	ジェム
		yield return GameCore.instance.StartCoroutine( UserStoneModel.Replace(jsonObject.GetObject("replace-user_stone" ) ) );
		//  メール
		yield return GameCore.instance.StartCoroutine( UserMailModel.Replace(jsonObject.GetObject("replace-user_mail" ) ) );
		//	天井回数
		yield return GameCore.instance.StartCoroutine( UserGachaModel.Replace(jsonObject.GetObject("replace-user_gacha" ) ) );
	}

	/// <summary>
	/// A lighter variant that refreshes only the user missions.
	/// </summary>
	public static IEnumerator EverySet(JsonObject jsonObject) {
		yield return GameCore.instance.StartCoroutine( UserMissionModel.Replace(jsonObject.GetObject("replace-user_mission" ) ) );
	}
}
