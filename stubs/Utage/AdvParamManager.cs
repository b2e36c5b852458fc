// Stand-in for the Utage story engine: Utage.AdvParamManager (the scenario's named parameters).
using System.Collections.Generic;

namespace Utage
{
	public class AdvParamManager
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public bool TrySetParameter(string name, object value)
		{
			if (string.IsNullOrEmpty(name)) {
				return false;
			}
			values[name] = value;
			return true;
		}
	}
}
