// Stand-in for the Unity engine: UnityEngine.Profiler, the managed heap in use.
namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)System.GC.GetTotalMemory(false); } }
	}
}
