// Stand-in for the Unity engine: UnityEngine.ParticleSystem (plain: nothing is drawn; keeps playing state and play time).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		public float playbackSpeed = 1f;
		float startedAt = -1f;

		public bool isPlaying { get { return startedAt >= 0f && (loop || time < duration + startLifetime); } }

		public float time { get { return startedAt < 0f ? 0f : (Time.time - startedAt) * playbackSpeed; } }

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			startedAt = Time.time;
			if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.startedAt = Time.time;
		}

		public void Stop() { startedAt = -1f; }
	}
}
