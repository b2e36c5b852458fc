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

	// 残り個数
	public int count
	{
		get { return possibles.FindAll(x => !uses.Contains(x)).Count; }
	}

	// 次に使うユーザーアイテムID（無ければ -1）
	public int GetSaveUserItemId()
	{
		int index = possibles.FindIndex(x => !uses.Contains(x));
		return index < 0 ? -1 : possibles[index];
	}
}
