// Stand-in for NGUI: UIButtonColor, colours the target widget by the button's state (normal, hover, pressed)
// when UICamera sends it OnHover/OnPress.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	protected enum State { Normal, Hover, Pressed }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	bool mInit;
	Color mDefault = Color.white;
	UIWidget mWidget;
	protected State mState = State.Normal;

	public Color defaultColor {
		get { Init(); return mDefault; }
		set { Init(); mDefault = value; }
	}

	// takes the default colour from the target widget again
	public void ResetDefaultColor()
	{
		mInit = false;
		Init();
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefault = mWidget.color;
	}

	protected void OnHover(bool isOver)
	{
		if (enabled && mState != State.Pressed) SetState(isOver ? State.Hover : State.Normal);
	}

	protected void OnPress(bool isPressed)
	{
		if (enabled) SetState(isPressed ? State.Pressed : State.Normal);
	}

	protected virtual void SetState(State state)
	{
		Init();
		mState = state;
		if (mWidget != null) mWidget.color = state == State.Hover ? hover : (state == State.Pressed ? pressed : mDefault);
	}
}
