// Stand-in for NGUI: UIProgressBar, keeps a value of 0 to 1, shown as the fill amount of a filled
// foreground sprite; its alpha is that of its foreground and background widgets.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;

	float mValue = 1f;

	public float value {
		get { return mValue; }
		set {
			mValue = Mathf.Clamp01(value);
			var sp = foregroundWidget as UIBasicSprite;
			if (sp != null && sp.type == UIBasicSprite.Type.Filled) sp.fillAmount = mValue;
		}
	}

	public float alpha {
		get {
			if (foregroundWidget != null) return foregroundWidget.alpha;
			return backgroundWidget != null ? backgroundWidget.alpha : 1f;
		}
		set {
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}
}
