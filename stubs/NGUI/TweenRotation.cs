// Stand-in for NGUI: TweenRotation, tweens the object's local rotation between two sets of Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		var v = from + (to - from) * factor;
		transform.localRotation = Quaternion.Euler(v.x, v.y, v.z);
	}
}
