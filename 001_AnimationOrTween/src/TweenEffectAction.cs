/*
 * Spawns prefab-based UI effects and, as a component, fires timed actions set in the inspector.
 * Update advances an unscaled clock, runs each action once after its startTime has passed, and
 * destroys the object at endTime when isDelete is set.
 */
using UnityEngine;
using System.Collections.Generic;  // needed for List<>

public class TweenEffectAction : MonoBehaviour {
	public bool isDelete = false;
	[SerializeField]
	public List<Data> actions = new List<Data> ();
	public float endTime = 1.0f;
	private float nowTime = 0.0f;

	public static void Play(string name, GameObject parent)
	{
		GameObject effect = GameView.CreateParts ("Effect/" + name, parent);
	}

	public static void Play(string name, GameObject parent, string label)
	{
		GameObject effect = GameView.CreateParts ("Effect/" + name, parent);
		UILabel uiLabel = effect.GetComponent<UILabel>();
		uiLabel.text = label;
	}

	// Update is called once per frame
	public void Update () {
		// RealTime.deltaTime is not scaled by Time.timeScale, so action timing ignores game speed.
		nowTime += RealTime.deltaTime;
		List<Data> playActions = this.actions.FindAll (x => x.startTime <= nowTime && !x.isPlay);
		foreach (Data playAction in playActions) {
			// Marked as played before dispatch so each action fires only once; unrecognised action
			// names are marked but do nothing.
			playAction.isPlay = true;

			if (playAction.action == "PlaySeForLevelUp") {
				PlaySeForLevelUp ();
			}
		}

		if (this.isDelete && (nowTime >= endTime)) {
			Destroy (base.gameObject);
		}
	}

	public void PlaySeForLevelUp()
	{
		GameCore.instance.PlaySE (83);
	}

	[System.Serializable]
	public class Data {
		public float startTime;
		[HideInInspector]
		public bool isPlay;
		public string action = string.Empty;
	}
}
