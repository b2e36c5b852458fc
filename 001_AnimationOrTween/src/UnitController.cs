/*
 * Drives the unit screens as coroutines: top and list pages, unit detail, favorite toggles, item
 * use, renaming, sorting, capacity warnings and skill details. Page switches wrap page creation in
 * input blocking and a fade; the detail page is layered onto Main without Refresh and removed by
 * DetailClose. Server actions send a GameApi request with the game key and unit id, apply the
 * reply with GameValue.SetDataForUser, then patch the local UserUnitModel and redraw through
 * UserUnitDetailAction.instance. Item use takes two steps: CheckUseItem asks the server first, and
 * its confirm dialog starts UseItem.
 */
using UnityEngine;
using System.Collections;

public class UnitController : CommonController {
	public IEnumerator Top() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		UnitTopAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}	
	/// <summary>
	/// Unlike Top, leaves the current BGM playing.
	/// </summary>
	public IEnumerator List() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		UnitPageListAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}	
	/// <summary>
	/// Detail skips Refresh, so the page is created over whatever Main holds; Detail2 differs only
	/// in passing false as the last argument, and the GameUnitModel overload omits it.
	/// </summary>
	public IEnumerator Detail(UserUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		UserUnitDetailAction.Create(GameCore.instance.Main,1005,userUnit,true);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator Detail2(UserUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		UserUnitDetailAction.Create(GameCore.instance.Main,1005,userUnit,false);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}	
	public IEnumerator Detail(GameUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		UserUnitDetailAction.Create(GameCore.instance.Main,1005,userUnit);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Destroys only the detail page object inside a fade, leaving the page beneath it.
	/// </summary>
	public IEnumerator DetailClose() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		Destroy(UserUnitDetailAction.instance.gameObject);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Favorite(UserUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","unit/favorite");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("user_unit_id",userUnit.id);

		yield return StartCoroutine(ExecuteAndNowLoad(api));

		JsonObject json = CheckErrorStatusAndMaintenance(api);
		if (json == null) {
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー","通信エラーが発生した為、保護できませんでした\n\n時間をおいてから再度行ってください","閉じる",10000);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		// Toggles the local flag to match the server: 2 becomes 0 and any other value becomes 2,
		// so 0 becomes 2 and 1 becomes 2.
		userUnit.favorite = userUnit.favorite != 2 ? 2 : 0;
		yield return 0;
		
		// Redraws the detail page with no null check, so that page must be open; any registered
		// favorite callback then receives the unit.
		UserUnitDetailAction.instance.UpdateUnitFavorite();
		if (UserUnitModel.callbackFavorite != null) UserUnitModel.callbackFavorite.Invoke(userUnit);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	
	
	public IEnumerator FavoriteEquip(UserUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","unit/favorite_equip");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("user_unit_id",userUnit.id);

		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		JsonObject json = CheckErrorStatusAndMaintenance(api);
		if (json == null) {
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー","通信エラーが発生した為、保護できませんでした\n\n時間をおいてから再度行ってください","閉じる",10000);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		// The reverse rule of Favorite: 0 becomes 2 and any other value becomes 0, so 1 becomes 0
		// here while Favorite turns 1 into 2.
		userUnit.favoriteEquip = userUnit.favoriteEquip != 0 ? 0 : 2;
		yield return 0;
		
		// The null check lets this run from screens without the detail page.
		if (UserUnitDetailAction.instance != null) UserUnitDetailAction.instance.SetEquipFavorite();
		if (UserUnitModel.callbackFavorite != null) UserUnitModel.callbackFavorite.Invoke(userUnit);
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator UseItem(UserUnitModel userUnit,UserItemModel userItem) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","item/use_for_unit");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("user_unit_id",userUnit.id);
		api.AddParam("user_item_id",userItem.id);

		yield return StartCoroutine(ExecuteAndNowLoad(api));

		// Checks the reply by hand: transport errors go to ThrowError and FatalError, a false
		// status to WarningError, both with 3500, after which input is unblocked.
		if (api.isError) {
			ThrowError(api.result);
			FatalError(3500,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = StringToJsonObject(api.isError,ref api.result);
		if (!json.GetBool("status")) {
			WarningError(3500,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		// JunctionForUser is awaited on the same reply before the unit's skill status is reloaded
		// and the server's detail text shown.
		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(json));
		yield return 0;
		
		userUnit.ReloadSkillStatus();
		
		WarningAction.Create("道具使用",json.GetString("detail"),10000);
		
		yield return 0;
		UserUnitDetailAction.instance.UpdateUI();
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Asks the server whether the item can be used on the unit and shows its detail text; if
	/// available_flag is set, the confirm dialog's accept action starts UseItem on GameCore and
	/// cancel does nothing.
	/// </summary>
	public IEnumerator CheckUseItem(UserUnitModel userUnit,UserItemModel userItem) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","item/check_use_for_unit");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("user_unit_id",userUnit.id);
		api.AddParam("user_item_id",userItem.id);

		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		if (api.isError) {
			ThrowError(api.result);
			FatalError(0,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = StringToJsonObject(api.isError,ref api.result);
		if (!json.GetBool("status")) {
			WarningError(0,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		yield return 0;
		
		if (!json.GetBool("available_flag")) {
			WarningAction.Create("道具使用",json.GetString("detail"),10000);
		} else {
			WarningAction.CreateForConfirm("道具使用",json.GetString("detail"),()=> {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().UseItem(userUnit,userItem));
			}, () => {	
			});
		}
		
		// The detail page is redrawn and input unblocked right away; UseItem runs later, only if
		// the player accepts.
		yield return 0;
		UserUnitDetailAction.instance.UpdateUI();
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
		
	public IEnumerator RenameWindow(UserUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		UnitRenameAction.Create(35000,userUnit);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Rename(UserUnitModel userUnit,string name) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","unit/rename");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("user_unit_id",userUnit.id);
		api.AddParam("name",WWW.EscapeURL(name));
		
		// Unlike the other requests here, passes false to ExecuteAndNowLoad and 20000 to the
		// check.
		yield return StartCoroutine(ExecuteAndNowLoad(api,false));

		JsonObject json = CheckErrorStatusAndMaintenance(api,20000);
		if (json == null) {
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー","名前の変更に失敗しました","閉じる",40000);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		// The unescaped name is stored locally, while the escaped form was sent.
		userUnit.name = name;
		yield return 0;
		
		UserUnitDetailAction.instance.UpdateUI();
		WarningAction.Create("名前変更完了","名前を変更しました",40000);

		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	
	
	/// <summary>
	/// Only yields one frame.
	/// </summary>
	public IEnumerator DetailForHelper(GameUnitModel unit) {
		yield return 0;
	}

	public IEnumerator Sort(GameCore.CallbackAsync callback) {
		GameCore.instance.ActiveClick(false);
		
		yield return 0;
		// Opens the sort window under GameCore.instance.Front instead of Main, passing the
		// caller's callback through.
		UnitSortAction.Create(GameCore.instance.Front,350 ,callback);
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	

	public IEnumerator WarningNonSelect() {
		GameCore.instance.ActiveClick(false);
		
		// Creates the warning, then fills it with the unit no-selection text; input is unblocked
		// one frame later.
		GameObject main = WarningAction.Create(GameCore.instance.Main,30000);
		main.GetComponent<WarningAction>().UpdateNonSelectForUnit();
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator WarningCount() {
		GameCore.instance.ActiveClick(false);
		yield return 0;

		// isOverUnit picks the message for already exceeding the unit limit; otherwise the text is
		// for an action that would exceed it.
		if (UserModel.myUser.isOverUnit) {
			WarningAction.Create("ユニットが一杯です","ユニットが所持枠を超えています！\nユニットを売却するなど、所持数を減らしてください",50000);
		} else {
			WarningAction.Create("ユニットが一杯です","ユニットが所持枠を越えてしまいます！\nユニットを売却するなど、所持数を減らしてください",50000);
		}

		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	
	
	public IEnumerator WarningItemCount() {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		// Same choice as WarningCount, driven by isOverItem.
		if (UserModel.myUser.isOverItem) {
			WarningAction.Create("アイテムが一杯です","アイテムが所持枠を超えています！\nアイテムを売却するなど、所持数を減らしてください",50000);
		} else {
			WarningAction.Create("アイテムが一杯です","アイテムが所持枠を越えてしまいます！\nアイテムを売却するなど、所持数を減らしてください",50000);
		}
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	
	
	/// <summary>
	/// Both overloads open the same skill detail window at 1205, one for a GameSkillModel and one
	/// for a MasterSkillModel.
	/// </summary>
	public IEnumerator SkillDetailConfirm(GameSkillModel skill) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		SkillDetailConfirmAction.Create(1205,skill);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator SkillDetailConfirm(MasterSkillModel skill) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		SkillDetailConfirmAction.Create(1205,skill);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
}
