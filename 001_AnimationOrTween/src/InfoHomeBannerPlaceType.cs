using UnityEngine;

/// <summary>
/// ホームバナー配置タイプ
/// </summary>
public static class InfoHomeBannerPlaceType
{
	/// <summary>
	/// Zero marks an invalid placement, so valid places start at 1.
	/// </summary>
	public const int None = 0;			//設定が不正
	public const int Home = 1;			//ホーム
	public const int Shop = 2;			//ショップ
}
