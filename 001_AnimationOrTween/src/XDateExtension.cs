using System;

/// <summary>
/// 日付文字列の拡張（"2000/01/01 00:00:00".GetDate()）
/// </summary>
public static class XDateExtension
{
	public static DateTime GetDate(this string self)
	{
		return XDate.GetDate(self);
	}
}
