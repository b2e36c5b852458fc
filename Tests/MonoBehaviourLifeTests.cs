using System;
using UnityEngine;
using Xunit;

// The game's MonoBehaviours added with AddComponent, living on the engine stand-in's frame loop.
public class MonoBehaviourLifeTests : IDisposable
{
	public MonoBehaviourLifeTests() { Engine.Reset(); }

	public void Dispose() { Engine.Reset(); }

	[Fact]
	public void SecondSoundManagerDestroysItselfAndTheFirstStartsOnTheNextFrame()
	{
		var first = new GameObject("Sound").AddComponent<CommonSoundManager>();
		first.BgmResources.Add("title");
		var second = new GameObject("Sound2").AddComponent<CommonSoundManager>();
		// Awake ran in AddComponent: the first is the instance; Start waits for the frame.
		Assert.Same(first, CommonSoundManager.Instance);
		Assert.Empty(first.GetComponents<AudioSource>());

		Engine.Step();
		Assert.True(second == null);
		Assert.Null(second.gameObject.GetComponent<CommonSoundManager>());
		Assert.Empty(second.gameObject.GetComponents<AudioSource>());
		// Start: one BGM source and ten SE sources, and the preload coroutine chain registered "title".
		Assert.Equal(11, first.GetComponents<AudioSource>().Length);
		first.PlayBGM("title");
		Assert.True(first.IsPlayingBGM());
		Assert.Same(first, CommonSoundManager.Instance);
	}

	[Fact]
	public void ParticleAutoDisableHidesItsObjectWhenThePlayTimeReachesTheLifetime()
	{
		var go = new GameObject("Effect");
		go.AddComponent<ParticleSystemAutoDisable>();
		// RequireComponent brought the ParticleSystem along.
		var ps = go.GetComponent<ParticleSystem>();
		Assert.NotNull(ps);
		ps.startLifetime = 1f;
		ps.Play();
		// Played at time 0, so the lifetime of one second is reached on frame 30.
		int frames = Engine.Run(100, () => !go.activeSelf);
		Assert.False(go.activeSelf);
		Assert.Equal(30, frames);
	}

	[Fact]
	public void ParticleAutoDestroyDestroysAOneShotEffectAfterItsDuration()
	{
		var go = new GameObject("Effect");
		var ps = go.AddComponent<ParticleSystemAutoDestroy>().GetComponent<ParticleSystem>();
		ps.loop = false;
		ps.duration = 2f;
		// Start runs on frame 1; two seconds later is frame 61, at 30 frames a second.
		Assert.Equal(61, Engine.Run(100));
		Assert.True(go == null);
		Assert.Null(GameObject.Find("Effect"));
	}
}
