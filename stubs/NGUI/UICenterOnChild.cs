// Stand-in for NGUI: UICenterOnChild, springs the scroll view above it so that one of its children sits
// at the view's centre, then runs onFinished. Positions add up local positions (scale ignored).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	const float Strength = 8f;

	public EventDelegate.Callback onFinished;

	GameObject mCenteredObject;
	UIScrollView mView;
	Transform mPanel;
	Vector3 mTarget;
	bool mMoving;

	public GameObject centeredObject { get { return mCenteredObject; } }

	Transform Panel()
	{
		if (mPanel == null) {
			for (var t = transform; t != null && mPanel == null; t = t.parent) {
				mView = t.GetComponent<UIScrollView>();
				if (mView != null) mPanel = t;
			}
		}
		return mPanel;
	}

	// the child's position in the space the panel moves in, with the panel where it is now
	Vector3 Offset(Transform child)
	{
		var p = Vector3.zero;
		for (var t = child; t != null && t != Panel(); t = t.parent) p += t.localPosition;
		return p;
	}

	static float Dist2(Vector3 a, Vector3 b) { return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y); }

	// centres the active child nearest to the view's centre
	public void Recenter()
	{
		if (Panel() == null) return;
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++) {
			var t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = Dist2(mPanel.localPosition + Offset(t), mView.startPosition);
			if (d < bestDist) {
				bestDist = d;
				best = t;
			}
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		if (target == null || Panel() == null) return;
		mCenteredObject = target.gameObject;
		var o = Offset(target);
		var s = mView.startPosition;
		mTarget = new Vector3(s.x - o.x, s.y - o.y, mPanel.localPosition.z);
		mMoving = true;
	}

	protected void Update()
	{
		if (!mMoving) return;
		var p = mPanel.localPosition;
		p = p + (mTarget - p) * (1f - (float)System.Math.Exp(-Strength * RealTime.deltaTime));
		if (Dist2(p, mTarget) < 0.0001f) {
			p = mTarget;
			mMoving = false;
		}
		mPanel.localPosition = p;
		if (!mMoving && onFinished != null) onFinished();
	}
}
