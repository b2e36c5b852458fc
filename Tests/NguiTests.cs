/*
 * Steps NGUI tweens and text wrapping on the engine's frame loop, resetting the engine before and
 * after each test. The tests cover AnimTweenAlpha's delayed fade and callback, its reverse replay
 * with a replaced callback, UITweenAutoDestroy's lifetime over active and inactive tweens, and
 * ConvWrapText's line breaks.
 */
using System;
using UnityEngine;
using Xunit;

// The game's NGUI-driven steps, run on the engine stand-in's frame loop (1/30 s a frame).
public class NguiTests : IDisposable
{
	public NguiTests() { Engine.Reset(); }

	public void Dispose() { Engine.Reset(); }

	/// <summary>
	/// Runs exactly n frames, because the stop condition never holds.
	/// </summary>
	static void Frames(int n) { Engine.Run(n, () => false); }

	[Fact]
	public void AnimTweenAlphaFadesAfterItsDelayThenRunsItsCallback()
	{
		var go = new GameObject("Text");
		var sprite = go.AddComponent<UISprite>();
		go.AddComponent<TweenAlpha>().enabled = false;
		var anim = new AnimTweenAlpha(go, 0.5f, 1f, 0f, 1f);
		float finishedAt = -1f;
		anim.SetCallback(new EventDelegate(() => finishedAt = Time.time));
		anim.Reset();
		anim.Play();

		// Ten frames is about 0.33 s, still inside the delay, so alpha stays at 1.
		Frames(10);
		Assert.Equal(1f, sprite.alpha);
		// Thirty frames in all is 1 s, about halfway through the fade, so alpha lies between 0.4
		// and 0.6 and the callback has not fired yet.
		Frames(20);
		Assert.InRange(sprite.alpha, 0.4f, 0.6f);
		Assert.Equal(-1f, finishedAt);

		Engine.Run(100, () => finishedAt >= 0f);
		Assert.Equal(0f, sprite.alpha);
		Assert.InRange(finishedAt, 1.49f, 1.6f);
		// The callback lands near 1.5 s, with alpha at 0, and the TweenAlpha is disabled again.
		Assert.False(go.GetComponent<TweenAlpha>().enabled);
	}

	[Fact]
	public void ReverseReplayFadesBackAndDropsEarlierCallbacks()
	{
		var go = new GameObject("Text");
		var sprite = go.AddComponent<UISprite>();
		go.AddComponent<TweenAlpha>();
		var anim = new AnimTweenAlpha(go, 0f, 0.5f, 0f, 1f);
		int first = 0, second = 0;
		anim.SetCallback(new EventDelegate(() => first++));
		Engine.Run(100, () => first > 0);
		Assert.Equal(0f, sprite.alpha);

		anim.SetCallback(new EventDelegate(() => second++));
		// The first play has ended at alpha 0; Play(false) runs the fade backwards to 1. Only the
		// callback set second fires, so first stays at 1.
		anim.Play(false);
		Engine.Run(100, () => second > 0);
		Assert.Equal(1f, sprite.alpha);
		Assert.Equal(1, first);
	}

	[Fact]
	public void UITweenAutoDestroyOutlivesItsLongestTweenInactiveOnesIncluded()
	{
		var root = new GameObject("Effect");
		var pop = new GameObject("Pop");
		pop.transform.SetParent(root.transform);
		var scale = pop.AddComponent<TweenScale>();
		scale.delay = 0.2f;
		scale.duration = 0.5f;
		scale.from = Vector3.zero;
		scale.to = new Vector3(2f, 2f, 1f);
		float popDone = -1f;
		scale.AddOnFinished(() => popDone = Time.time);
		var idle = new GameObject("Idle");
		idle.transform.SetParent(root.transform);
		idle.AddComponent<TweenAlpha>().duration = 1.5f;
		idle.SetActive(false);
		root.AddComponent<UITweenAutoDestroy>();

		// Runs to 1.4 s. The scale tween ended near 0.7 s (0.2 s delay plus 0.5 s), yet the root
		// must still exist, because the inactive 1.5 s alpha tween also counts toward its
		// lifetime.
		Engine.Run(60, () => Time.time >= 1.4f);
		Assert.InRange(popDone, 0.69f, 0.8f);
		Assert.Equal(2f, pop.transform.localScale.x);
		Assert.True(root != null);
		// The root is destroyed between 1.5 and 1.6 s, just after that longest tween.
		Engine.Run(10, () => root == null);
		Assert.True(root == null);
		Assert.InRange(Time.time, 1.5f, 1.6f);
	}

	[Fact]
	public void ConvWrapTextKeepsAClosingMarkOffTheStartOfALine()
	{
		var label = new GameObject("Label").AddComponent<UILabel>();
		label.fontSize = 20;
		label.width = 100;
		label.height = 200;
		// five full-width characters fit a line, so a plain wrap would start line two with "。"
		string wrapped = "あいうえお。かきくけ".ConvWrapText(label);
		// The character before 。 moves down with it, so line one holds four characters and the
		// later lines refill from there.
		Assert.Equal("あいうえ\nお。かきく\nけ", wrapped);
	}
}
