/// <summary>
/// 合成素材画面表示タイプ
/// </summary>
public static class MasterComposeItemConditionModelShowType {
	/// <summary>
	/// 全て表示
	/// </summary>
	public const int ShowAll = 0;
	/// <summary>
	/// 強化版のみ表示
	/// 条件の合成品が既に合成済みの場合
	/// </summary>
	public const int ItemCheck = 1;
}
