// Stand-in for NGUI: UIInput, a text field keeping its value, showing it on its label, and running onChange
// when the value changes (not again for a change made inside onChange). No keyboard reaches it here.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	public string value {
		get { return mValue; }
		set {
			value = value ?? "";
			if (value == mValue) return;
			mValue = value;
			if (label != null) label.text = value;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = null; }
		}
	}
}
