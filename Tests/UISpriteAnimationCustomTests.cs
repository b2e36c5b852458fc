/*
 * Checks UISpriteAnimationCustom on sprites whose atlas holds only the given frame names; Sprite
 * builds each one showing its first name. The component picks frames by name prefix, and the tests
 * step the engine to see which frame shows, when the callback runs and whether the object is
 * deleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UISpriteAnimationCustomTests : IDisposable
{
	public void Dispose() { Engine.Reset(); }

	static UISprite Sprite(params string[] names)
	{
		var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		foreach (var n in names) atlas.spriteList.Add(new UISpriteData { name = n, width = 10, height = 10 });
		var sprite = new GameObject("Effect").AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = names[0];
		return sprite;
	}

	[Fact]
	public void StepsInNumberOrderThenCallsBackAndDeletes()
	{
		var sprite = Sprite("eff_1", "eff_10", "eff_2", "other_1");
		var anim = sprite.gameObject.AddComponent<UISpriteAnimationCustom>();
		int calls = 0;
		anim.namePrefix = "eff_";
		// CastNumber orders the frames by number, so eff_1, eff_10 and eff_2 play as 1, 2, 10;
		// other_1 is left out by the prefix.
		anim.CastNumber();
		anim.loop = false;
		anim.snap = false;
		anim.endDelete = true;
		anim.framesPerSecond = 30;
		anim.callback = () => calls++;
		anim.Play();
		var shown = new List<string>();
		for (int i = 0; i < 2; i++) {
			Engine.Step();
			shown.Add(sprite.spriteName);
		}
		Assert.Equal(new[] { "eff_2", "eff_10" }, shown);
		Assert.Equal(0, calls);
		Engine.Step();
		Assert.Equal(1, calls);
		Assert.False(anim.isPlaying);
		Assert.True(sprite.gameObject == null);
		// Stepping on after the deletion must not run the callback again.
		Engine.Run(10);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void LoopKeepsGoingAndOneFrameEndsAfterOneFrame()
	{
		var looping = Sprite("boss_1", "boss_2");
		var anim = looping.gameObject.AddComponent<UISpriteAnimationCustom>();
		anim.namePrefix = "boss_";
		anim.framesPerSecond = 30;
		anim.callback = () => { throw new InvalidOperationException("a loop never ends"); };
		// A single frame with no loop ends and calls back on the first step, and its object stays
		// because endDelete is not set.
		var single = Sprite("eff_001");
		var once = single.gameObject.AddComponent<UISpriteAnimationCustom>();
		once.namePrefix = "eff_";
		once.loop = false;
		once.framesPerSecond = 30;
		bool ended = false;
		once.callback = () => ended = true;
		Engine.Step();
		Assert.Equal("boss_2", looping.spriteName);
		Assert.True(ended);
		Assert.True(single.gameObject != null);
		Engine.Step();
		Assert.Equal("boss_1", looping.spriteName);
		Assert.True(anim.isPlaying);
	}
}
