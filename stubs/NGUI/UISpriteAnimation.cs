// Stand-in for NGUI: UISpriteAnimation, steps the sprite on its object through the atlas sprites whose names
// start with namePrefix (in name order), framesPerSecond times a second, looping or stopping at the end.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	public bool snap = true;

	protected UISprite mSprite;
	protected List<string> mNames = new List<string>();
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;

	public bool isPlaying { get { return enabled && mActive; } }

	protected void Start() { RebuildSpriteList(); }

	protected void Update()
	{
		if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate && mActive) {
			mDelta -= rate;
			if (++mIndex >= mNames.Count) {
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) SetFrame();
		}
	}

	void SetFrame()
	{
		mSprite.spriteName = mNames[mIndex];
		if (snap) mSprite.MakePixelPerfect();
	}

	protected void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (var sp in mSprite.atlas.spriteList) {
			if (string.IsNullOrEmpty(namePrefix) || sp.name.StartsWith(namePrefix)) mNames.Add(sp.name);
		}
		mNames.Sort(System.StringComparer.Ordinal);
	}

	// plays again from the first frame
	public void Play()
	{
		RebuildSpriteList();
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mNames.Count > 0) SetFrame();
	}
}
