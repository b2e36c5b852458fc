using System.Collections.Generic;

/// <summary>
/// Dictionary関連拡張機能
/// </summary>
public static class CustomDictionary
{
	/// <summary>
	/// キーが無ければ追加、あれば値を置き換える
	/// </summary>
	public static void AddOrReplase<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
	{
		dict[key] = value;
	}
}
