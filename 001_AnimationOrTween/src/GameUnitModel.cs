/*
 * Wraps another player's unit JSON and keeps a static helper list. SetHelper and ResetHelper both
 * assign a fresh list, so a list taken earlier from GetHelpers keeps its old contents. Null input,
 * or JSON that gives no list, leaves the helper list empty.
 */
using System.Collections.Generic;

/// <summary>
/// 他プレイヤーのユニット（ヘルパー・闘技場・フレンド）
/// user_unit_temp と同じ形の JSON なので UserUnitTempModel の読み方をそのまま使う
/// </summary>
public class GameUnitModel : UserUnitTempModel
{
	// 行動種別（GameBattleUnit.ActionCommandType と同じ値）
	public enum ActionType
	{
		ATTACK = 1,
		SKILL = 2,
	}

	// ヘルパー一覧
	private static List<GameUnitModel> helpers = new List<GameUnitModel>();

	public GameUnitModel(object jsonString) : base(jsonString)
	{
	}

	public static List<GameUnitModel> GetHelpers()
	{
		return helpers;
	}

	// ヘルパー一覧を入れ替える（user_unit_temp の配列）
	public static void SetHelper(object jsonString)
	{
		helpers = new List<GameUnitModel>();
		if (jsonString == null) return;
		List<object> rawList = new JsonObject(jsonString).GetList();
		if (rawList == null) return;
		foreach (object raw in rawList) {
			helpers.Add(new GameUnitModel(raw));
		}
	}

	public static void ResetHelper()
	{
		helpers = new List<GameUnitModel>();
	}

	// プレイヤー名
	public string playerName
	{
		get { return jsonObject.GetString("player_name"); }
	}
}
