// Stand-in for NGUI: UIWidget, a widget keeping its colour, alpha, depth, size and pivot. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	Color mColor = Color.white;
	int mWidth = 100, mHeight = 100;
	AspectRatioSource mKeep;
	float mAspect = 1f;

	public int depth;
	public Pivot pivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int width {
		get { return mWidth; }
		set {
			mWidth = Mathf.Max(2, value);
			if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Mathf.Max(2, Mathf.RoundToInt(mWidth / mAspect));
		}
	}

	public int height {
		get { return mHeight; }
		set {
			mHeight = Mathf.Max(2, value);
			if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.Max(2, Mathf.RoundToInt(mHeight * mAspect));
		}
	}

	// the ratio is taken from the size at the time it is set
	public AspectRatioSource keepAspectRatio {
		get { return mKeep; }
		set { mKeep = value; mAspect = (float)mWidth / mHeight; }
	}

	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && FinalAlpha() > 0.001f; } }

	// the alpha of this widget times that of the panels above it
	float FinalAlpha()
	{
		float a = alpha;
		for (var t = transform.parent; t != null; t = t.parent) {
			var p = t.GetComponent<UIPanel>();
			if (p != null) a *= p.alpha;
		}
		return a;
	}

	public virtual void MakePixelPerfect()
	{
		var p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	// fits the BoxCollider to the widget's rectangle, offset by its pivot
	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider>();
		if (box == null) return;
		int i = (int)pivot;
		float px = (i % 3) * 0.5f, py = 1f - (i / 3) * 0.5f;
		box.center = new Vector3((0.5f - px) * mWidth, (0.5f - py) * mHeight, box.center.z);
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}
}
