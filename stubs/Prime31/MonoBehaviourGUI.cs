// Stand-in for Prime31: Prime31.MonoBehaviourGUI (the base of its demo GUI screens); plain, it draws nothing.
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
