// Stand-in for the Unity engine: UnityEngine.Events.UnityEvent, a list of listeners called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.RemoveAll(l => l == call); }

		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}
