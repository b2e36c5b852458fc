/*
 * Static helpers that size a sprite to a label's current width or height plus a margin on both
 * sides, and that set a sprite name. Each one does nothing when a needed argument is null.
 */
using UnityEngine;

/// <summary>
/// UISprite の補助（ラベルに合わせたサイズ調整、スプライト変更）
/// </summary>
public static class UISpriteCustom
{
	/// <summary>
	/// スプライトの幅をラベルの幅＋左右の余白にする
	/// </summary>
	public static void AdjustWidth(UISprite sprite, UILabel label, int margin)
	{
		if (sprite == null || label == null) return;
		// A label width of 120 with margin 10 gives width 140.
		sprite.width = label.width + margin * 2;
	}

	/// <summary>
	/// スプライトの高さをラベルの高さ＋上下の余白にする
	/// </summary>
	public static void AdjustHeight(UISprite sprite, UILabel label, int margin)
	{
		if (sprite == null || label == null) return;
		sprite.height = label.height + margin * 2;
	}

	public static void AdjustHeightAndWidth(UISprite sprite, UILabel label, int margin)
	{
		AdjustHeight(sprite, label, margin);
		AdjustWidth(sprite, label, margin);
	}

	public static void ChangeSprite(UISprite sprite, string spriteName)
	{
		if (sprite == null) return;
		sprite.spriteName = spriteName;
	}
}
