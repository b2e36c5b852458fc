/*
 * Writes to the Unity console only while GameDefine.is_develop is true.
 */
using UnityEngine;

/// <summary>
/// 開発ビルドでだけ出すログ
/// </summary>
public static class DebugTrace
{
	public static void Log(object message)
	{
		if (GameDefine.is_develop) {
			Debug.Log(message);
		}
	}
}
