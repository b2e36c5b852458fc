/*
 * Runs unit composition: the base and material pages, a first-visit tutorial, the confirm window,
 * the server call and the result page. Execute sends the base unit from GameValue.selectUserUnitId
 * and the materials from GameValue.selectList, then plays the composition animation. It leaves
 * GameValue.tempUnit and GameValue.selectType for Result to use. Page switches follow one pattern:
 * lock input, fade out, refresh, create the page on GameCore.instance.Main, fade in, unlock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComposeController : CommonController {
	// 合成結果 success_type (ComposeResultAction: Text01=合成 Text03=こだわりアップ)
	public enum SelectBaseType {
		Compose = 1,
		CommitmentUp = 3,
	}

	/// <summary>
	/// The first-visit check happens after the fade-in, so First starts over the finished page.
	/// Otherwise input is unlocked here.
	/// </summary>
	public IEnumerator Base() {
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		ComposeBasePageAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());

		if(UserModel.myUser.isFirstForCompose == true) {
			StartCoroutine (First());
		}else{
			GameCore.instance.ActiveClick(true);
		}
	}
	
	public IEnumerator First() {
		GameCore.instance.ActiveClick(false);
		yield return null;
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "tutorial/first_access");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("type", "compose");
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		// ExecuteAndNowLoad has just hidden the overlay; it is shown again at once so it stays up
		// through applying the reply and the tutorial step. Both exits hide it.
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		// These arguments select the static checker, so a failed call only unlocks input and shows
		// no window.
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, 0, false);
		if(result == null) {
			GameCore.instance.ActiveNowLoad(false, "通信中...");
			yield break;
		}
		yield return null;
		GameValue.SetDataForUser(result);
		yield return null;

		yield return GameCore.instance.StartCoroutine(TutorialFarst());
		GameCore.instance.ActiveNowLoad(false, "通信中...");
	}
	
	public IEnumerator TutorialFarst() {
		GameCore.instance.ActiveClick(false);
		yield return null;
		TutorialFirstAccessAction.Create(1000, "unit_fusion");
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Info() {
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		ComposeInfoAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Material() {
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		ComposeMaterialPageAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Confirm() {
		GameCore.instance.ActiveClick(false);
		yield return null;
		ComposeConfirmAction.Create(3500);
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Execute() {
		GameCore.instance.ActiveClick(false);
		yield return null;

		// tempUnit is built from the base unit before the server reply is applied; Result later
		// passes it to ComposeResultAction.
		UserUnitModel baseUnit = UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);
		GameValue.tempUnit = new UserUnitModel(baseUnit.castObject);

		int material = baseUnit.masterUnitId;
		List<int> maretials = new List<int>();
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "compose_unit/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_unit_id", GameValue.selectUserUnitId);
		// Materials are numbered from 1. For selectList [42, 57], the request gets material_id_1 =
		// 42 and material_id_2 = 57, and maretials collects each unit's masterUnitId for the
		// animation.
		for(int i = 0; i < GameValue.selectList.Count; i++){
			int key = i + 1;
			gameApi.AddParam("material_id_" + key, GameValue.selectList[i]);
			UserUnitModel mate = UserUnitModel.Find(x => x.id == GameValue.selectList[i]);
			maretials.Add(mate.masterUnitId);
		}
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.ComposeExecute);
		if(result == null) yield break;

		yield return null;
		GameValue.SetDataForUser(result);
		yield return null;

		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
		// The selection is cleared only after a successful reply; a failed call keeps it.
		GameValue.selectList = new List<int>();
		yield return null;

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;

		// success_type is stored in GameValue.selectType and passed to the animation; the enum
		// above names the values 1 and 3.
		int successType = result.GetInt("success_type");
		GameValue.selectType = successType;
		GameObject obj = ComposeExecuteAction.Create(GameCore.instance.Main, 1, material, maretials, successType);
		ComposeExecuteAction act = obj.GetComponent<ComposeExecuteAction>();
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		yield return null;
		// Execute never unlocks input itself. Play starts only after the fade-in has finished.
		act.Play();
	}

	public IEnumerator Result() {
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		ComposeResultAction.Create(GameCore.instance.Main, 1, GameValue.tempUnit);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick(true);
	}
}
