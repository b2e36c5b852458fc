/*
 * Init must run before Execute: it builds an alpha tween on the Text child and sets End as its
 * completion callback. End waits 3 seconds and then starts MainController.Title on GameCore.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class TitleConfirmAction:CommonUIAction {
	public AnimTweenAlpha animText;

	public TitleConfirmAction () {}

	public void Init () {
		animText = new AnimTweenAlpha(CustomGameObject.FindChild(gameObject, "Text"), 0.0f, 0.5f, 1.0f, 0.0f);
		animText.SetCallback(new EventDelegate(End));
	}

	public void Execute () {
		animText.Play(true);
	}

	private void End () {
		StartCoroutine(ExecuteEnd());
	}

	private IEnumerator ExecuteEnd () {

		yield return new WaitForSeconds(3.0f);

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
	}
}
