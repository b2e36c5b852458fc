/*
 * Groups the user item ids of one master item that were brought into battle and records which ones
 * were used. The remaining stock is worked out again on every read by removing one brought id per
 * recorded use.
 */
using System.Collections.Generic;

/// <summary>
/// バトルで使えるアイテム（同じマスターのユーザーアイテムをまとめる）
/// </summary>
public class GameItemModel
{
	private int _masterItemId = 0;
	// 持ち込んだユーザーアイテムID
	private List<int> possibles = new List<int>();
	// 使用済みのユーザーアイテムID
	private List<int> uses = new List<int>();

	public void SettingId(int masterItemId)
	{
		_masterItemId = masterItemId;
	}

	public int masterItemId
	{
		get { return _masterItemId; }
	}

	public MasterItemModel masterItem
	{
		get { return MasterItemModel.Find(x => x.id == _masterItemId); }
	}

	public void AddPossible(int userItemId)
	{
		possibles.Add(userItemId);
	}

	public void AddUse(int userItemId)
	{
		uses.Add(userItemId);
	}

	// 残っているユーザーアイテムID（使用1回につき持ち込み1つを除く）
	private List<int> Remains()
	{
		List<int> remains = new List<int>(possibles);
		// Each use removes only the first matching id, so possibles [5,5,7] with uses [5] leaves
		// [5,7].
		uses.ForEach(x => remains.Remove(x));
		return remains;
	}

	// 残り個数
	public int count
	{
		get { return Remains().Count; }
	}

	// 次に使うユーザーアイテムID（無ければ -1）
	public int GetSaveUserItemId()
	{
		List<int> remains = Remains();
		// Returns the earliest brought id that is still left.
		return remains.Count == 0 ? -1 : remains[0];
	}
}
