// Stand-in for the Unity engine: UnityEngine.Events.UnityEvent<T0>, a list of one-argument listeners called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void RemoveListener(UnityAction<T0> call) { listeners.RemoveAll(l => l == call); }

		public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
	}
}
