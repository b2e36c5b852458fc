// Stand-in for NGUI: UIDragScrollView, names the scroll view that dragging this object would move
// (no touch input reaches it here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
