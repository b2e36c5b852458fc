// Stand-in for the Unity engine: UnityEngine.AsyncOperation, a load that a coroutine can wait on (done when made here).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get { return isDone ? 1f : 0f; } }

		internal AsyncOperation(bool done) { isDone = done; }
	}
}
