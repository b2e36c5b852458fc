/*
 * Sort entry that pairs an id with its compare values. userUnit and masterUnit both search by id
 * rather than masterId, and each read repeats the search.
 */
using System.Collections.Generic;

/// <summary>
/// 一覧の並び替え用：id（ユーザーユニットID または マスターユニットID）と比較値の列
/// </summary>
public class GameSortModel
{
	public int id;
	public int masterId;
	// 比較値（先頭から順に比較する）
	public List<int> subValues = new List<int>();

	public void AddSubValue(int value)
	{
		subValues.Add(value);
	}

	public UserUnitModel userUnit
	{
		get { return UserUnitModel.Find(x => x.id == id); }
	}

	// 図鑑では id にマスターユニットIDが入る
	public MasterUnitModel masterUnit
	{
		get { return MasterUnitModel.Find(x => x.id == id); }
	}
}
