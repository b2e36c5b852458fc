// Stand-in for the Unity engine: UnityEngine.AndroidJavaRunnable, code handed to a Java thread (plain: no Android runtime here, never run).
namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();
}
