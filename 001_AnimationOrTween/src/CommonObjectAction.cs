/*
 * Base for a positioned UI object whose height comes from its UISprite. endPos is its centre y
 * minus half that height and the margin, shifted by baseHeight minus gameHeight. For example, y 0
 * and height 100 give -190 before the shift.
 */
using UnityEngine;

public class CommonObjectAction : CommonAction {

	protected int line = -1;

	public virtual int height {
		get { return this.gameObject.GetComponent<UISprite>().height; }
	}
	public virtual int endPos {
		get { return (int)CustomGameObject.LocalPosition(this.gameObject).y - (height / 2) - margin - (GameValue.baseHeight - GameValue.gameHeight); }
	}

	public virtual int margin {
		get { return 140; }
	}
	public virtual int startPos {
		get { return 355; }
	}
	public virtual int topHideY {
		get { return 568; }
	}
	public virtual int bottomHideY {
		get { return -topHideY; }
	}
	public virtual Color activeColor {
		get { return Color.white; }
	}

	public override void Update() {
		base.Update();
	}
}
