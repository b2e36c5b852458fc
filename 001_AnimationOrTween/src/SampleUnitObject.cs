/*
 * Builds 200 unit objects on start and logs RealTime.time before and after, so the difference
 * shows how long the build took. Units are spread over child panels of the Grid object, fifty per
 * panel, which GetUnitPanel creates on demand. Start runs TestCase3, which positions each unit by
 * hand inside a scroll view, while TestCase1 and TestCase2 rely on UIGrid.Reposition instead.
 */
using UnityEngine;
using System.Collections;

public class SampleUnitObject : MonoBehaviour {
	private int panelCount = 50;

	// Use this for initialization
	IEnumerator Start () {
		Debug.Log ("スタート");
		Debug.Log (RealTime.time);
		yield return new WaitForSeconds (1.5f);

		yield return StartCoroutine (TestCase3 ());
		yield return null;
		Debug.Log (RealTime.time);
	}

	// Update is called once per frame
	void Update () {
	
	}

	private GameObject Objects {
		get { return CustomGameObject.FindChild (gameObject, "Grid"); }
	}

	private void TestCase1() {
		int max = 200;
		for (int i = 0; i < max; i++) {
			GameView.CreateParts ("Unit/UnitDoll", GetUnitPanel (i));
		}
		Objects.GetComponent<UIGrid> ().Reposition ();

	}

	private IEnumerator TestCase2() {
		int max = 200;
		for (int i = 0; i < max; i++) {
			GameView.CreateParts ("Unit/UnitDoll", GetUnitPanel (i));
			// Yields one frame at i = 0, 50, 100 and 150, spreading creation across several
			// frames.
			if(i % 50 == 0) {
				yield return null;
			}
		}
		Objects.GetComponent<UIGrid> ().Reposition ();
	}

	private IEnumerator TestCase3() {
		int max = 200;
		for (int i = 0; i < max; i++) {
			GameObject obj = GameView.CreateParts ("Unit/UnitDollTest2", GetUnitPanel (i));
			// Five columns 120 apart starting at x -240, with rows 200 apart going down: unit 7
			// lands at x 0, y -200.
			CustomGameObject.SetPositionX(obj, -240 + (i%5)*120);
			CustomGameObject.SetPositionY(obj, -0 - ((i/5)*200));
			obj.AddComponent<UIDragScrollView> ().scrollView = gameObject.GetComponent<UIScrollView>();
		}
		yield return null;
		gameObject.GetComponent<UIScrollView> ().ResetPosition ();
	}

	// 50体づつのパネルを作って、その中にユニットを入れる。
	private GameObject GetUnitPanel(int index) {
		// Integer division groups the indexes: 0–49 use Panel0 and 50–99 use Panel1. A missing
		// panel is created and named so that later indexes find it.
		GameObject temp = CustomGameObject.FindChild (Objects, "Panel" + index / panelCount);
		if (temp == null) {
			temp = GameView.CreatePanel ("Common/Panel", Objects, 1);
			temp.name = "Panel" + index / panelCount;
		}
		return temp;
	}
}
