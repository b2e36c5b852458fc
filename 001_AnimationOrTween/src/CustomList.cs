using System.Collections.Generic;

/// <summary>
/// List関連拡張機能
/// </summary>
public static class CustomList
{
	/// <summary>
	/// null か要素が無ければ true
	/// </summary>
	public static bool IsEmpty<T>(this List<T> list)
	{
		return list == null || list.Count == 0;
	}

	/// <summary>
	/// 最後の要素。空なら default
	/// </summary>
	public static T GetLast<T>(this List<T> list)
	{
		return IsEmpty(list) ? default(T) : list[list.Count - 1];
	}

	/// <summary>
	/// ランダムな要素。空なら default
	/// </summary>
	public static T GetRandom<T>(this List<T> list)
	{
		return IsEmpty(list) ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// その場で並びを混ぜて同じリストを返す
	/// </summary>
	public static List<T> Shuffle<T>(this List<T> list)
	{
		if (list == null) return null;
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
		return list;
	}

	/// <summary>
	/// 重複を取り除く（最初に出たものを順番どおり残す）
	/// </summary>
	public static void RemoveDistinct(this List<int> list)
	{
		var seen = new HashSet<int>();
		list.RemoveAll(x => !seen.Add(x));
	}
}
