// Stand-in for NGUI: UITextList, a scrolling list of paragraphs shown on its text label (the newest last,
// at most 100 kept). scrollValue 0 shows the top, 1 the bottom.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	const int History = 100;

	public UILabel textLabel;

	readonly List<string> mParagraphs = new List<string>();
	float mScroll;

	public float scrollValue {
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > History) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}
