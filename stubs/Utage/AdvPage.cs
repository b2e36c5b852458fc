// Stand-in for the Utage story engine: Utage.AdvPage (the page of text being shown); plain: the text goes to the log.
using UnityEngine;

namespace Utage
{
	public class AdvPage
	{
		readonly AdvEngine engine;
		string text = string.Empty;

		internal AdvPage(AdvEngine engine)
		{
			this.engine = engine;
		}

		internal void ShowText(string value)
		{
			text = value;
			Debug.Log("[story] " + text);
		}

		// Skipping is possible while a scenario plays.
		public bool EnableSkip()
		{
			return engine.IsPlaying;
		}
	}
}
