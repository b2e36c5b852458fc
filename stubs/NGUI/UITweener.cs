// Stand-in for NGUI: UITweener, the base of the tweens. It runs linearly over its duration on the frame
// loop (after its delay, in scaled or real time), sets the value each frame, and when a one-shot run ends
// it disables itself and runs its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;
	float mSign = 1f;

	float amountPerDelta { get { return duration > 0f ? mSign / duration : 1000f * mSign; } }

	protected void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted) {
			mStarted = true;
			mStartTime = time + delay;
			delta = 0f;
		}
		if (time < mStartTime) return;
		// the part of this frame that falls after the delay
		mFactor += amountPerDelta * Mathf.Min(delta, time - mStartTime);

		if (style == Style.Loop) {
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mSign = -mSign;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mSign = -mSign;
			}
		}

		if (style == Style.Once && (duration <= 0f || (mSign > 0f ? mFactor >= 1f : mFactor <= 0f))) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		} else {
			Sample(mFactor, false);
		}
	}

	protected void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(del));
	}

	public void AddOnFinished(EventDelegate.Callback del) { AddOnFinished(new EventDelegate(del)); }

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		// a stopped tween starts again, delay included
		if (!enabled) {
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// gets or adds the tween on the object and starts it from its current value
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		var comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
