// Stand-in for the Utage story engine: Utage.UtageUguiTitle (the story's title screen: starts a chapter at a label, then closes).
using UnityEngine;

namespace Utage
{
	public class UtageUguiTitle : MonoBehaviour
	{
		public void OnTapStartCapter(string url, string label)
		{
			AdvEngine engine = FindObjectOfType<AdvEngine>();
			engine.Boot();
			engine.LoadChapter(url);
			engine.JumpScenario(label);
			gameObject.SetActive(false);
		}
	}
}
