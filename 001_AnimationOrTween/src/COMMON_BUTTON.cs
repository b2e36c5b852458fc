/// <summary>
/// ボタンのSE番号 (GameView.UpdateButtonAction の se)
/// </summary>
public static class COMMON_BUTTON
{
	public const int HOME = 1;
}
