// Stand-in for the Utage story engine: Utage.AdvEngineStarter (where the engine's scenario and resources come from).
using UnityEngine;

namespace Utage
{
	public class AdvEngineStarter : MonoBehaviour
	{
		public enum LoadType
		{
			Local,
			Server,
		}

		public LoadType ScenarioDataLoadType { get; set; }
		public LoadType ResourceLoadType { get; set; }
		public string UrlScenarioData { get; set; }
		public string ResourceDir { get; set; }
	}
}
