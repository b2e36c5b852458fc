// Stand-in for the Utage story engine: Utage.UtageUguiMainGame (the story's main screen); plain: nothing is drawn.
using UnityEngine;

namespace Utage
{
	public class UtageUguiMainGame : MonoBehaviour
	{
	}
}
