/*
 * Shows a warning that the item inventory is full, between a one-frame wait and re-enabling
 * clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemController : CommonController {

	public IEnumerator WarningCount() {
		GameCore.instance.ActiveClick (false);
		yield return null;
		WarningAction.Create("道具が一杯です", "最大所持数を超えています！\n道具を売却するなど、所持数を減らしてください。", 50000);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}
}
