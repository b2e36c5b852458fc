// Stand-in for the Unity engine: UnityEngine.UI.Toggle, an on/off control of Unity's own UI (plain: nothing is drawn).
namespace UnityEngine.UI
{
	public class Toggle : MonoBehaviour
	{
		public bool interactable = true;
	}
}
