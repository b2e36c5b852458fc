// Stand-in for the Unity engine: UnityEngine.ResourceRequest, the answer of Resources.LoadAsync.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; private set; }

		internal ResourceRequest(Object asset) : base(true) { this.asset = asset; }
	}
}
