// Stand-in for the Utage story engine: Utage.AdvCustomCommandManager (a component beside the engine whose OnBootInit the engine calls when it boots).
using UnityEngine;

namespace Utage
{
	public abstract class AdvCustomCommandManager : MonoBehaviour
	{
		public abstract void OnBootInit();
	}
}
