// Stand-in for the Utage story engine: Utage.UtageUguiLoadWait (the loading screen: boots the engine or loads a chapter, then closes).
using UnityEngine;

namespace Utage
{
	public class UtageUguiLoadWait : MonoBehaviour
	{
		AdvEngine Engine { get { return FindObjectOfType<AdvEngine>(); } }

		public void OnLoad()
		{
			Engine.Boot();
			gameObject.SetActive(false);
		}

		public void LoadCapter(string url, int chapterIndex)
		{
			Engine.LoadChapter(url);
			gameObject.SetActive(false);
		}
	}
}
