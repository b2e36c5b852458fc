// Stand-in for the Utage story engine: Utage.UguiNovelText (a text of the story's UI); plain: the text is kept, nothing is drawn.
using UnityEngine;

namespace Utage
{
	public class UguiNovelText : MonoBehaviour
	{
		public string text { get; set; }
	}
}
