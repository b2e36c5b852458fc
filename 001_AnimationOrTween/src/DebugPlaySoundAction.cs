/*
 * A debug panel plays background music or a sound effect from numeric ids typed into two inputs.
 * Create replaces any earlier panel first.
 */
using System;
using UnityEngine;

public class DebugPlaySoundAction : CommonAction
{
	public static DebugPlaySoundAction instance;

	public static GameObject Create (GameObject parent, int depth)
	{
		if (instance != null) UnityEngine.Object.DestroyImmediate(instance.gameObject);
		GameObject gameObject = GameView.CreatePanel("Debug/PlaySound", parent, depth);
		instance = gameObject.AddComponent<DebugPlaySoundAction>();
		// The app keeps running when unfocused. Nothing here turns this off again.
		Application.runInBackground = true;
		instance.UpdateUI();
		return gameObject;
	}

	public void UpdateUI()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate"), ActionUpdate, 0);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate2"), ActionUpdateP, 0);
	}

	public void ActionUpdate()
	{
		// The input must be an integer, or int.Parse throws and nothing plays.
		GameCore.instance.PlayBGM(int.Parse(CustomGameObject.FindChild(gameObject, "Input1").GetComponent<UIInput>().value));
	}

	public void ActionUpdateP()
	{
		GameCore.instance.PlaySE(int.Parse(CustomGameObject.FindChild(gameObject, "Input2").GetComponent<UIInput>().value));
	}
}
