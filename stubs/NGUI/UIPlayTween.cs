// Stand-in for NGUI: UIPlayTween, plays the tweens of one group on its target (and its children if asked),
// and runs its onFinished delegates once all of them have finished.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive;
	readonly Dictionary<UITweener, EventDelegate> mAdded = new Dictionary<UITweener, EventDelegate>();

	public void Play(bool forward)
	{
		var go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) return;
		var tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		var group = new List<UITweener>();
		foreach (var tw in tweens) if (tw.tweenGroup == tweenGroup) group.Add(tw);
		// all are counted first, so one that finishes at once does not end the group early
		mActive = group.Count;
		foreach (var tw in group) {
			// a one-shot delegate, once per tween: removed from the tween once it has run
			EventDelegate del;
			if (mAdded.TryGetValue(tw, out del)) tw.onFinished.Remove(del);
			var t = tw;
			del = new EventDelegate(() => {
				t.onFinished.Remove(mAdded[t]);
				mAdded.Remove(t);
				OnFinished();
			});
			mAdded[tw] = del;
			tw.onFinished.Add(del);
		}
		foreach (var tw in group) tw.Play(forward);
	}

	void OnFinished()
	{
		if (--mActive != 0 || current != null) return;
		current = this;
		try { EventDelegate.Execute(onFinished); } finally { current = null; }
	}
}
