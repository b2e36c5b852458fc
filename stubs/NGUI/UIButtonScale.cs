// Stand-in for NGUI: UIButtonScale, scales the target with a TweenScale when UICamera sends it OnHover/OnPress.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mInit;

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void ScaleTo(Vector3 by)
	{
		Init();
		TweenScale.Begin(tweenTarget.gameObject, duration, new Vector3(mScale.x * by.x, mScale.y * by.y, mScale.z * by.z));
	}

	protected void OnPress(bool isPressed) { if (enabled) ScaleTo(isPressed ? pressed : Vector3.one); }

	protected void OnHover(bool isOver) { if (enabled) ScaleTo(isOver ? hover : Vector3.one); }
}
