// Stand-in for NGUI: UIButton, runs its onClick delegates when UICamera sends it OnClick, and swaps the
// target sprite by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormal, mHover, mPressed, mDisabled;

	public string normalSprite { get { return mNormal; } set { mNormal = value; if (mState == State.Normal) SetSprite(value); } }
	public string hoverSprite { get { return mHover; } set { mHover = value; if (mState == State.Hover) SetSprite(value); } }
	public string pressedSprite { get { return mPressed; } set { mPressed = value; if (mState == State.Pressed) SetSprite(value); } }
	public string disabledSprite { get { return mDisabled; } set { mDisabled = value; } }

	// a button whose collider is switched off takes no clicks
	bool isEnabled {
		get {
			if (!enabled) return false;
			var col = GetComponent<BoxCollider>();
			return col == null || col.enabled;
		}
	}

	protected void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}

	protected override void SetState(State state)
	{
		base.SetState(state);
		SetSprite(state == State.Hover ? mHover : (state == State.Pressed ? mPressed : mNormal));
	}

	void SetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return;
		var sp = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
		if (sp != null) sp.spriteName = name;
	}
}
