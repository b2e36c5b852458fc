/*
 * Shake component that removes itself after its first shake ends.
 */
using UnityEngine;

public class ShakePositionOnce : ShakePosition {

	void Awake () {
		base.Awake();

		isOnceDelete = true;
	}
}
