// Stand-in for NGUI: UIGrid, lays its children out in cells of cellWidth x cellHeight, in rows (Horizontal)
// or columns (Vertical) of maxPerLine (0: one line), from the top-left, skipping inactive ones.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	protected void Start() { Reposition(); }

	public void Reposition()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) {
			var t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		int x = 0, y = 0;
		foreach (var t in list) {
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) {
				x = 0;
				++y;
			}
		}
	}
}
