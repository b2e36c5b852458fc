// Stand-in for the Unity engine: UnityEngine.Logger, the switch of Debug's console output.
namespace UnityEngine
{
	public class Logger
	{
		public bool logEnabled = true;
	}
}
