// Stand-in for the Utage story engine: Utage.AdvConfig (the player's story settings); plain: the values are kept, nothing plays sound.
using UnityEngine;

namespace Utage
{
	public class AdvConfig : MonoBehaviour
	{
		public float BgmVolume { get; set; }
		public float SeVolume { get; set; }
		public float MessageWindowTransparency { get; set; }
		public bool IsSkip { get; set; }
	}
}
