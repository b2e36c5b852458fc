// Stand-in for NGUI: UIScrollView, moves its panel over its content. The content's bounds come from the
// widgets under it (positions and sizes, scale ignored); the view is its panel's view size around the
// panel's starting position. An axis moves only when the content is larger than the view on it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;
	bool mStarted;

	protected void Awake() { Begin(); }

	// where the panel was before any scrolling: the view's centre
	internal Vector3 startPosition { get { Begin(); return mStart; } }

	void Begin()
	{
		if (mStarted) return;
		mStarted = true;
		mStart = transform.localPosition;
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	// x: 0 shows the content's left edge, 1 its right edge; y: 0 its top, 1 its bottom
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Begin();
		var panel = GetComponent<UIPanel>();
		Vector2 view = panel != null ? panel.GetViewSize() : Vector2.zero;
		Vector2 min, max;
		if (!ContentBounds(out min, out max)) {
			transform.localPosition = mStart;
			return;
		}
		float ox = 0f, oy = 0f;
		if (max.x - min.x > view.x) ox = Mathf.Lerp(min.x + view.x / 2f, max.x - view.x / 2f, x);
		if (max.y - min.y > view.y) oy = Mathf.Lerp(max.y - view.y / 2f, min.y + view.y / 2f, y);
		transform.localPosition = new Vector3(mStart.x - ox, mStart.y - oy, mStart.z);
	}

	bool ContentBounds(out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		bool any = false;
		foreach (var w in GetComponentsInChildren<UIWidget>()) {
			if (w.transform == transform) continue;
			var p = Vector3.zero;
			for (var t = w.transform; t != null && t != transform; t = t.parent) p += t.localPosition;
			int i = (int)w.pivot;
			float left = p.x - (i % 3) * 0.5f * w.width, top = p.y + (i / 3) * 0.5f * w.height;
			min = new Vector2(Mathf.Min(min.x, left), Mathf.Min(min.y, top - w.height));
			max = new Vector2(Mathf.Max(max.x, left + w.width), Mathf.Max(max.y, top));
			any = true;
		}
		return any;
	}
}
