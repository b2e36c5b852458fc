/*
 * Plays sprite frames like UISpriteAnimation but with its own Update, so a run that does not loop
 * can end by calling callback and, if set, destroying its object. CastNumber switches the frame
 * order to the number after the prefix and keeps that order for every rebuild done here.
 */
using UnityEngine;

/// <summary>
/// UISpriteAnimation に終了時の処理を足したもの。ループしない場合は最後のコマの後に callback を呼び、
/// endDelete なら自身のオブジェクトを破棄する（コマが1枚以下でも1コマ分で終わる）
/// </summary>
public class UISpriteAnimationCustom : UISpriteAnimation
{
	public bool endDelete = false;
	public EventDelegate.Callback callback;

	private bool castNumber;

	/// <summary>
	/// コマを名前の番号（namePrefix の後ろ）の数値順に並べる（eff_2 が eff_10 より前）。以後の作り直しでも保つ
	/// </summary>
	public void CastNumber()
	{
		castNumber = true;
		Rebuild();
	}

	protected new void Start()
	{
		Rebuild();
	}

	protected new void Update()
	{
		if (!mActive || framesPerSecond <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / framesPerSecond;
		// Catches up when a long delta arrives, so 0.25 s at 10 fps advances two frames and keeps
		// 0.05 s.
		while (mDelta >= rate && mActive) {
			mDelta -= rate;
			if (++mIndex >= mNames.Count) {
				mIndex = 0;
				// An empty frame list ends even when loop is set.
				if (!loop || mNames.Count == 0) {
					mActive = false;
					End();
					return;
				}
			}
			SetFrame();
		}
	}

	private void End()
	{
		if (callback != null) callback();
		if (endDelete) Destroy(gameObject);
	}

	private void Rebuild()
	{
		RebuildSpriteList();
		if (castNumber) mNames.Sort((a, b) => Number(a).CompareTo(Number(b)));
	}

	private int Number(string name)
	{
		int n;
		// Names whose suffix is not a number sort as 0, ahead of eff_1.
		return int.TryParse(name.Substring(namePrefix.Length), out n) ? n : 0;
	}
}
