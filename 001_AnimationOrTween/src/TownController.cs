/*
 * Drives the town's shop, compose, inventory and sell screens as coroutines. Page switches share
 * one sequence: block input with ActiveClick(false), FadeStart, Refresh(false), wait a frame,
 * create the new page action under GameCore.instance.Main, usually start the menu BGM, FadeEnd,
 * then unblock input. Server actions build a GameApi with a scene name and the game key, run it
 * through ExecuteAndNowLoad and validate it with CheckErrorStatusAndMaintenance. On success they
 * merge the reply into user data with GameValue.SetDataForUser and then redraw the page that
 * started them. Confirm dialogs only open a window at a given depth between blocking and
 * unblocking input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TownController : CommonController {
	public IEnumerator Top() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		TownTopAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		// On a first town visit input stays blocked here and First takes over; the First and
		// TutorialFarst chain unblocks it, so ActiveClick(true) is only in the else branch.
		if (UserModel.myUser.isFirstForTown) {
			StartCoroutine(First());
		} else {
			GameCore.instance.ActiveClick(true);
		}
	}
	/// <summary>
	/// Sends the town's first-access tutorial request, applies the reply, then shows the town
	/// tutorial.
	/// </summary>
	public IEnumerator First() {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		GameApi api = new GameApi();
		api.AddParam("scene","tutorial/first_access");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("type","town");
		yield return StartCoroutine(ExecuteAndNowLoad(api));

		// ExecuteAndNowLoad has already returned, so the now-loading overlay is shown again to
		// cover parsing and tutorial setup; it is hidden at the end, or at once if the reply is
		// rejected.
		GameCore.instance.ActiveNowLoad(true,"通信中...");
		
		JsonObject json = CheckErrorStatusAndMaintenance(api);
		if (json == null) {
			GameCore.instance.ActiveNowLoad(false,"通信中...");
			yield break;
		}
		yield return 0;
		
		GameValue.SetDataForUser(json);
		yield return 0;

		yield return GameCore.instance.StartCoroutine(TutorialFarst());
		
		GameCore.instance.ActiveNowLoad(false,"通信中...");
	}
	/// <summary>
	/// Opens the first-visit town tutorial window and is the step that unblocks input for the flow
	/// started from Top.
	/// </summary>
	public IEnumerator TutorialFarst() {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		TutorialFirstAccessAction.Create(1000,"tutorial_town");
		
		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// Same sequence as Top, showing the goods list that ShopExecute later redraws through
	/// TownGoodsListAction.instance.
	/// </summary>
	public IEnumerator List() {
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		TownGoodsListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}	
	/// <summary>
	/// Shows the compose list, which ComposeExecute redraws through ComposeItemListAction.instance.
	/// </summary>
	public IEnumerator List2() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		ComposeItemListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}	
	public IEnumerator Have() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		ItemHavePageAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Unlike the other page switches here, this one leaves the current BGM playing.
	/// </summary>
	public IEnumerator Sell() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		ItemSellPageAction.Create(GameCore.instance.Main, 1);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator SellListConfirm() {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		ItemSellListConfirmAction.Create(GameUIDefine.DepthItemConfirm);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Sells every item chosen on the sell page in one request, so ItemSellPageAction.instance must
	/// exist.
	/// </summary>
	public IEnumerator SellListExecute() {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","item/sell_list");
		api.AddParam("game_key",UserModel.myUser.gameKey);
		// The id list is taken as the page's selectString.
		api.AddParam("user_item_id_list",ItemSellPageAction.instance.selectString);
		
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		JsonObject json = CheckErrorStatusAndMaintenance(api);
		if (json == null) {
			// The communication-error dialog is skipped while GameApi.isMaintenance is set.
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー","アイテム売却に失敗しました","閉じる",10000);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		yield return 0;
		// JunctionForUser also runs on the same reply and is awaited before the page reads the
		// updated inventory.
		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(json));
		yield return 0;
		
		ItemSellPageAction.instance.UpdateHeader();
		// The selection is cleared after the sale so sold ids are not sent again, then the page is
		// redrawn from page 0.
		ItemSellPageAction.instance.selects.Clear();

		ItemSellPageAction.instance.ActionPage(0);
		SoundManager.Instance.PlaySE(11);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ShopConfirm(MasterTownGoodsModel goods) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		// Weapons and guards open the equipment variant of the buy dialog; any other item opens
		// the plain one.
		if (goods.masterItem.isWeapon || goods.masterItem.isGuard) {
			ItemBuyConfirmForEquipAction.Create(GameUIDefine.DepthItemConfirm,goods);
		} else {
			ItemBuyConfirmAction.Create(GameUIDefine.DepthItemConfirm,goods);
		}
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator ShopConfirmInfo(MasterTownGoodsModel goods,UserUnitModel unit) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		// Uses a fixed depth of 1300 instead of GameUIDefine.DepthItemConfirm and also passes the
		// unit.
		ItemBuyConfirmForInfoAction.Create(1300,goods,unit);
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}		
	
	public IEnumerator ItemDetailConfirm(UserItemModel item) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		ItemDetailConfirmAction.Create(GameUIDefine.DepthItemConfirm,item);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	
	public IEnumerator ItemDetailConfirm(MasterItemModel item) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		ItemDetailConfirmAction.Create(GameUIDefine.DepthItemConfirm,item);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}	
	/// <summary>
	/// Same as the UserItemModel overload of ItemDetailConfirm but with a fixed 2600 in place of
	/// GameUIDefine.DepthItemConfirm.
	/// </summary>
	public IEnumerator ItemDetailConfirmFront(UserItemModel item) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		ItemDetailConfirmAction.Create(2600,item);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ShopConfirm2(MasterComposeItemModel goods) {
		GameCore.instance.ActiveClick(false);
		yield return 0;
		
		ItemConfirmConfirmAction.Create(GameUIDefine.DepthItemConfirm,goods);

		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Buys count of the goods, optionally for a unit.
	/// </summary>
	public IEnumerator ShopExecute(MasterTownGoodsModel masterTownGoods,UserUnitModel userUnit,int count) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","item/buy");
		api.AddParam("game_key",UserModel.myUser.gameKey);
		api.AddParam("master_town_goods_id",masterTownGoods.id);
		// A null unit is sent as user_unit_id 0.
		api.AddParam("user_unit_id",userUnit != null ? userUnit.id : 0);
		api.AddParam("count",count);
		
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		JsonObject json = CheckErrorStatusAndMaintenance(api);
		if (json == null) {
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー","アイテム購入に失敗しました","閉じる",10000);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		yield return 0;
		
		// Only when a unit was given are its equipment stats reloaded from the refreshed data.
		if (userUnit != null) userUnit.ReloadEquipStatus();

		yield return 0;
		SoundManager.Instance.PlaySE(11);
		// The item name is wrapped in a [FFFF00]...[-] colour tag inside the message.
		WarningAction.Create("購入完了","[FFFF00]" + masterTownGoods.masterItem.name + "[-]\nを購入しました！",10000);

		// Expects the goods list page to be open, as after List.
		TownGoodsListAction.instance.UpdateUI();
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Mirrors ShopExecute for compose recipes: a null unit is sent as 0, and on success the
	/// compose list is redrawn before the result dialog and sound.
	/// </summary>
	public IEnumerator ComposeExecute(MasterComposeItemModel masterComposeItem,UserUnitModel userUnit,int count) {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","compose_item/execute");
		api.AddParam("game_key",UserModel.myUser.gameKey);
		api.AddParam("master_compose_item_id",masterComposeItem.id);
		api.AddParam("user_unit_id",userUnit != null ? userUnit.id : 0);
		api.AddParam("count",count);
		
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		JsonObject json = CheckErrorStatusAndMaintenance(api);
		if (json == null) {
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー","アイテムの合成に失敗しました","閉じる",10000);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		yield return 0;

		ComposeItemListAction.instance.UpdateUI();
		
		yield return 0;
		
		WarningAction.CreateSingle("合成完了","【 " + masterComposeItem.masterItem.name + " 】\n\nの合成に成功しました！","閉じる",7500);
		SoundManager.Instance.PlaySE(11);
		
		GameCore.instance.ActiveClick(true);
	}	
}
