// Stand-in for the Unity engine: UnityEngine.AudioSource (plain: no sound; keeps clip, volume and playing state).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		bool playing;

		public bool isPlaying { get { return playing && clip != null; } }

		public void Play() { playing = true; }

		public void Stop() { playing = false; }
	}
}
