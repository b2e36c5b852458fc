// Stand-in for the Unity engine: UnityEngine.AudioClip, a sound asset (plain: no sound here).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
