/*
 * Runs the friend features as Unity coroutines. Each server-backed method builds a GameApi request
 * with a "scene" path and GameValue.gameKey, waits on ExecuteAndNowLoad, then checks the reply
 * before opening a window or storing data. Confirmation methods send no request; they only open a
 * window between two one-frame waits. Search hands its result to RequestConfirm, and Battle hands
 * its result to BattleConfirm, each through a fresh GameCore coroutine. Every method begins with
 * ActiveClick(false). Several failure paths and both battle paths route to DungeonController
 * instead of ending with ActiveClick(true).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendController : CommonController {

	/// <summary>
	/// Asks the server for a battle opponent through "friend/battle", keyed by from_user_id. Unlike
	/// the other requests, the reply is checked only through api.isError and the "status" flag, not
	/// through CheckErrorStatusAndMaintenance. Either failure sends the player back through
	/// DungeonController.Route with no warning window.
	/// </summary>
	public IEnumerator Battle(int id) {
		GameCore.instance.ActiveClick (false);

		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "friend/battle");
		api.AddParam ("game_key", GameValue.gameKey);
        api.AddParam("from_user_id", id);
        yield return StartCoroutine (ExecuteAndNowLoad (api, true));
        if (api.isError)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
            yield break;
        }
		// This line is reached only when isError is false, so StringToJsonObject always receives
		// false here.
		JsonObject context = StringToJsonObject (api.isError, ref api.result);
        // A false "status" also routes back. Otherwise the "search" object is passed to
        // BattleConfirm as a separate coroutine, and Battle itself finishes without re-enabling
        // clicks.
        if (!context.GetBool("status"))
        {
          GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
          yield break;
        }

        // 検索確認
        GameCore.instance.StartCoroutine(BattleConfirm(context.GetObject("search")));
    }

	/// <summary>
	/// A null search object sends the player back to the dungeon and exits without
	/// ActiveClick(true). A non-null one opens the battle confirmation window and re-enables clicks
	/// one frame later.
	/// </summary>
	public IEnumerator BattleConfirm(object search) {
		GameCore.instance.ActiveClick (false);
		yield return null;
        if (search != null)
        {
            FriendConfirmAction.CreateForBattle(GameCore.instance.Main, 300, search);
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
            yield break;
        }
		yield return null;
        GameCore.instance.ActiveClick(true);
        
    }

    /// <summary>
    /// Sends "mail/friend" without the "type" parameter that Request adds. On failure it routes to
    /// the dungeon, unless GameApi.isMaintenance is set, in which case it just stops.
    /// </summary>
    public IEnumerator BattleRequest(int userId) {
		GameCore.instance.ActiveClick (false);

		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "mail/friend");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("to_user_id", userId);
		yield return StartCoroutine (ExecuteAndNowLoad (api, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(api);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DungeonController> ().Route ());
			}
			yield break;
		}

		// window stays null unless "param" is exactly 0. A positive or negative "param" skips the
		// wait and routes to the dungeon at once.
		GameObject window = null;
        if (context.GetInt("param") > 0)
        {
		} else if (context.GetInt("param") == 0) {
			window = WarningAction.CreateSingle ("フレンド申請", "既にフレンドあるいは申請済です", "閉じる", 310);
			GameCore.instance.ActiveClick (true);
		}

		// Unity reports a destroyed GameObject as equal to null, so this loop polls once per frame
		// until the warning window is destroyed. Clicks were enabled just before so the window can
		// be closed.
		while (window != null) {
			yield return null;
		}

        // Clicks are turned off again before leaving for the dungeon, on both the waited path and
        // the immediate path.
        GameCore.instance.ActiveClick(false);
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
    }

    // 一覧
    public IEnumerator List() {
		// List fades out, calls Refresh(false), then builds the friend list page one frame later
		// and starts the menu BGM before fading back in. Clicks return only after FadeEnd
		// completes.
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;

		// 一覧画面の生成
		FriendListPageAction.Create (GameCore.instance.Main, 10);
		SoundManager.Instance.PlayBGM (GameValue.bgmMenu);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}
	
	// 検索
	public IEnumerator Search(string value) {
		// Looks up a user by the friend_id string exactly as passed in. A failed request shows a
		// communication error unless maintenance is active. A successful one hands the "search"
		// object to RequestConfirm, which also covers the not-found case.
		GameCore.instance.ActiveClick(false);

		// データの取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "friend/search");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("friend_id", value);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle("通信エラー", "フレンド情報の検索に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

        GameCore.instance.StartCoroutine(RequestConfirm(context.GetObject("search")));
    }

	/// <summary>
	/// A null search shows the ID-search warning that no user matched. Any other value opens the
	/// request confirmation window.
	/// </summary>
	public IEnumerator RequestConfirm(object search) {
		GameCore.instance.ActiveClick (false);
		yield return null;
		if (search != null) {
			FriendConfirmAction.Create (GameCore.instance.Main, 300, search);
		} else {
			WarningAction.CreateSingle ("ID検索", "該当のIDのユーザーは取得できませんでした", "閉じる", 310);
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Uses the same scene as BattleRequest but with "type" set to 1. The reply's "param" picks the
	/// message: above 0 means the application went through, exactly 0 means already friends or
	/// already applied, and a value below 0 such as -1 gets the generic failure message.
	/// </summary>
	public IEnumerator Request(int userId) {
		GameCore.instance.ActiveClick (false);

		// データの取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/friend");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("to_user_id", userId);
		gameApi.AddParam("type", 1);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle("通信エラー", "申請に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

		if (context.GetInt("param") > 0) {
			WarningAction.CreateSingle ("フレンド申請", "申請が完了しました", "閉じる", 310);
		} else if (context.GetInt("param") == 0) {
			WarningAction.CreateSingle ("フレンド申請", "既にフレンドあるいは申請済です", "閉じる", 310);
		} else {
			WarningAction.CreateSingle ("フレンド申請", "申請に失敗しました", "閉じる", 310);
		}

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// ResponseConfirm, RejectConfirm, Detail, RemoveConfirm and SendConfirm share one shape: wait
	/// a frame, open a window, wait a frame, re-enable clicks. ResponseConfirm and Detail pass the
	/// model's castObject rather than the model itself.
	/// </summary>
	public IEnumerator ResponseConfirm(UserMailModel userMail) {
		GameCore.instance.ActiveClick (false);
		yield return null;
		FriendConfirmAction.CreateForApply (GameCore.instance.Main, 300, userMail.castObject);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator RejectConfirm(object search) {
		GameCore.instance.ActiveClick (false);
		yield return null;
		FriendConfirmAction.CreateForReject (GameCore.instance.Main, 300, search);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Accepts a pending request from userId. User data from the reply is stored before "recieved"
	/// is read, so it is stored even when "recieved" is false. A false value is reported as the
	/// friend limit being reached.
	/// </summary>
	public IEnumerator Apply(int userId) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "friend/apply");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("friend_user_id", userId);
		yield return StartCoroutine (ExecuteAndNowLoad (api, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(api);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "フレンド承認に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

		GameValue.SetDataForUser (context);

		if (context.GetBool ("recieved")) {
            WarningAction.CreateSingle ("フレンド承認完了", "フレンドになりました", "閉じる", 310);
		} else {
			WarningAction.CreateSingle ("フレンド承認失敗", "フレンドが上限に達しています", "閉じる", 310);
		}

		// The list page is refreshed only when an instance exists. With no list page, only the
		// warning window appears.
		if (FriendListPageAction.instance != null) {
			FriendListPageAction.instance.UpdateRequestUI ();
		}

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Declines a pending request. It follows Apply's order, except that it waits one frame after
	/// storing user data before the completion warning appears. It then refreshes the request part
	/// of the list.
	/// </summary>
	public IEnumerator Reject(int userId) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "friend/reject");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("friend_user_id", userId);
		yield return StartCoroutine (ExecuteAndNowLoad (api, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(api);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "フレンド申請を拒否に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

		GameValue.SetDataForUser (context);

        yield return null;
        WarningAction.CreateSingle ("フレンド拒否完了", "フレンド申請を拒否しました", "閉じる", 310);

		if (FriendListPageAction.instance != null) {
			FriendListPageAction.instance.UpdateRequestUI ();
		}

		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator Detail(UserFriendModel userFriend) {
		GameCore.instance.ActiveClick (false);
		yield return null;
		FriendConfirmAction.CreateForDetail (GameCore.instance.Main, 300, userFriend.castObject);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator RemoveConfirm(object search) {
		GameCore.instance.ActiveClick (false);
		yield return null;
		FriendConfirmAction.CreateForDelete (GameCore.instance.Main, 300, search);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator SendConfirm(int userId) {
		GameCore.instance.ActiveClick (false);
		yield return null;
		MailSendAction.Create (GameCore.instance.Main, 400, userId);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Removes a friend. Like Reject, it stores user data and waits a frame before the completion
	/// message, but it refreshes the friend part of the list through UpdateFriendUi instead of
	/// UpdateRequestUI.
	/// </summary>
	public IEnumerator Remove(int userId) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "friend/remove");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("friend_user_id", userId);
		yield return StartCoroutine (ExecuteAndNowLoad (api, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(api);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "フレンドを解除に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

		GameValue.SetDataForUser (context);

        yield return null;
        WarningAction.CreateSingle ("フレンド解除完了", "フレンドを解除しました", "閉じる", 310);

		if (FriendListPageAction.instance != null) {
			FriendListPageAction.instance.UpdateFriendUi ();
		}

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Marks a friend as a favorite. Success shows no message; the only visible effect here is
	/// UpdateFriendUi on an open list page, after the stored user data is updated.
	/// </summary>
	public IEnumerator AddFavorite(int userId) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "friend/add_favorite");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("friend_user_id", userId);
		yield return StartCoroutine (ExecuteAndNowLoad (api, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(api);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "お気に入り登録に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

		GameValue.SetDataForUser (context);

        yield return null;

		if (FriendListPageAction.instance != null) {
			FriendListPageAction.instance.UpdateFriendUi ();
		}

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Mirrors AddFavorite using the "friend/remove_favorite" scene, including the success path
	/// that shows no message.
	/// </summary>
	public IEnumerator RemoveFavorite(int userId) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi api = new GameApi ();
		api.AddParam ("scene", "friend/remove_favorite");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("friend_user_id", userId);
		yield return StartCoroutine (ExecuteAndNowLoad (api, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(api);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "フレンド削除に失敗しました", "閉じる", 10000);
			}
			yield break;
		}

		GameValue.SetDataForUser (context);

        yield return null;

		if (FriendListPageAction.instance != null) {
			FriendListPageAction.instance.UpdateFriendUi ();
		}

		GameCore.instance.ActiveClick (true);
	}
}
