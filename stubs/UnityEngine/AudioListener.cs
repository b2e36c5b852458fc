// Stand-in for the Unity engine: UnityEngine.AudioListener (plain: no sound).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
