/*
 * Centers on a child like UICenterOnChild, but replaces the two configured edge children with
 * their configured inner children, and calls onStart after centering.
 */
using UnityEngine;

/// <summary>
/// UICenterOnChild に、中央寄せ開始時の通知と、端の子の代わりに一つ内側の子へ寄せる設定を足したもの
/// （breakStartObject に寄せるときは backStartBackObject へ、breakEndObject のときは backEndBackObject へ）
/// </summary>
public class UICenterOnChildCustom : UICenterOnChild
{
	public EventDelegate.Callback onStart;
	public GameObject breakStartObject;
	public GameObject breakEndObject;
	public GameObject backStartBackObject;
	public GameObject backEndBackObject;

	public new void CenterOn(Transform target)
	{
		base.CenterOn(Redirect(target));
		// onStart runs only if centeredObject is set after the base call.
		if (onStart != null && centeredObject != null) onStart();
	}

	public new void Recenter()
	{
		base.Recenter();
		// Centers again through CenterOn after the base recenter, so the edge redirect and onStart
		// also apply on recenter.
		if (centeredObject != null) CenterOn(centeredObject.transform);
	}

	private Transform Redirect(Transform target)
	{
		if (target == null) return null;
		// A redirect needs both objects of its pair to be set, and otherwise the edge child is
		// centered as it is.
		if (breakStartObject != null && backStartBackObject != null && target.gameObject == breakStartObject) {
			return backStartBackObject.transform;
		}
		if (breakEndObject != null && backEndBackObject != null && target.gameObject == breakEndObject) {
			return backEndBackObject.transform;
		}
		return target;
	}
}
