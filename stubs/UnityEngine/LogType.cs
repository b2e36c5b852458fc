// Stand-in for the Unity engine: UnityEngine.LogType, the kinds of console message.
namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
}
