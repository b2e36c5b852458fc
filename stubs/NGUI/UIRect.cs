// Stand-in for NGUI: UIRect, the base of widgets and panels (alpha and anchors). Nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }
}
