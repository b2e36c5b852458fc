/*
 * Checks UISpriteCustom's sizing to a label with a margin on each side: 120 + 2×50 = 220 wide and
 * 30 + 2×50 = 130 high; a null label leaves the width as it was.
 */
using System;
using UnityEngine;
using Xunit;

public class UISpriteCustomTests : IDisposable
{
	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void FrameFitsTheLabelWithMarginOnBothSides()
	{
		var frame = new GameObject("Window").AddComponent<UISprite>();
		var label = new GameObject("Title").AddComponent<UILabel>();
		label.width = 120;
		label.height = 30;
		UISpriteCustom.AdjustHeightAndWidth(frame, label, 50);
		Assert.Equal(220, frame.width);
		Assert.Equal(130, frame.height);
		UISpriteCustom.AdjustWidth(frame, null, 50);
		Assert.Equal(220, frame.width);
	}
}
