/*
 * Shows a friend confirmation or detail window whose texts and actions depend on a type code. The
 * code is set by the factory used: Create gives 1, CreateForApply 2, CreateForReject 3,
 * CreateForDetail 4, CreateForDelete 5 and CreateForBattle 6. The search object is kept as passed
 * in for the friend card and for some controller calls. It is also serialized once into a
 * JsonObject, from which user_id is read. OK and NG start FriendController or DungeonController
 * coroutines on GameCore.instance, so those keep running after the window is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendConfirmAction : CommonWindowAction 
{
	public static GameObject Create( GameObject parent, int depth, object search )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning2", parent, depth );

		go.AddComponent<FriendConfirmAction>();
		go.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<FriendConfirmAction>().Init( search, 1 );
		go.GetComponent<FriendConfirmAction>().UpdateUI();
		go.GetComponent<FriendConfirmAction>().PlayWindow();
		return go;
	}

	public static GameObject CreateForApply( GameObject parent, int depth, object search )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning2", parent, depth );

		go.AddComponent<FriendConfirmAction>();
		go.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<FriendConfirmAction>().Init( search, 2 );
		go.GetComponent<FriendConfirmAction>().UpdateUI();
		go.GetComponent<FriendConfirmAction>().PlayWindow();

		return go;
	}

	public static GameObject CreateForReject( GameObject parent, int depth, object search )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning2", parent, depth );

		go.AddComponent<FriendConfirmAction>();
		go.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<FriendConfirmAction>().Init( search, 3 );
		go.GetComponent<FriendConfirmAction>().UpdateUI();
		go.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return go;
	}

	public static GameObject CreateForDetail( GameObject parent, int depth, object search )
	{
		// Type 4 alone uses the detail prefab, which holds the mail and favourite buttons that
		// UpdateUI binds.
		GameObject go = GameView.CreatePanel( "Friend/FriendDetailWindow", parent, depth );

		go.AddComponent<FriendConfirmAction>();
		go.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<FriendConfirmAction>().Init( search, 4 );
		go.GetComponent<FriendConfirmAction>().UpdateUI();
		go.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return go;
	}

	public static GameObject CreateForDelete( GameObject parent, int depth, object search )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning2", parent, depth );

		go.AddComponent<FriendConfirmAction>();
		go.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<FriendConfirmAction>().Init( search, 5 );
		go.GetComponent<FriendConfirmAction>().UpdateUI();
		go.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return go;
	}

	public static GameObject CreateForBattle( GameObject parent, int depth, object search )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning2", parent, depth );

		go.AddComponent<FriendConfirmAction>();
		go.GetComponent<FriendConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<FriendConfirmAction>().Init( search, 6 );
		go.GetComponent<FriendConfirmAction>().UpdateUI();
		go.GetComponent<FriendConfirmAction>().PlayWindow();
		
		return go;
	}

	protected override string title
	{
		get
		{
			// Types 1 and 6 share every text; they differ only in what OK and NG start.
			if( type == 1 || type == 6 )
				return "フレンド申請確認";
			else if( type == 2 )
				return "フレンド承認確認";
			else if( type == 3 )
				return "フレンド拒否確認";
			else if( type == 4 )
				return "フレンド";
			else if( type == 5 )
				return "フレンド削除確認";
			else
				return string.Empty;
		}
	}

	string detailExtension
	{
		get
		{
			// The define is divided by 86400, the seconds in a day, with integer truncation:
			// 259200 gives 3 and 250000 gives 2.
			int days = MasterDefineModel.GetDeleteFriendApplyTime() / 86400;
			return "\n[ffff00]※" + days + "日経過すると自動的に取り消しとなります[-]";
		}
	}

	protected override string detail
	{
		get
		{
			if( type == 1 || type == 6 )
				return "申請しますか？" + detailExtension;
			else if( type == 2 )
				return "承認しますか？";
			else if( type == 3 )
				return "拒否しますか？";
			else if( type == 4 )
				return "フレンドの情報です";
			else if( type == 5 )
				return "削除しますか？";
			else
				return string.Empty;
		}
	}

	protected override string buttonTextOK
	{
		get
		{
			if( type == 1 || type == 6 )
				return "申請する";
			else if( type == 2 )
				return "承認する";
			else if( type == 3 )
				return "拒否する";
			else if( type == 4 )
				return "フレンド削除";
			else if( type == 5 )
				return "削除する";
			else
				return string.Empty;
		}
	}

	protected override string buttonTextNG
	{
		get
		{
			if( type == 1 || type == 6 )
				return "申請しない";
			else if( type == 2 )
				return "拒否確認";
			else if( type == 3 )
				return "閉じる";
			else if( type == 4 )
				return "閉じる";
			else if( type == 5 )
				return "削除しない";
			else
				return string.Empty;
		}
	}

	JsonObject jsonObject_;
	JsonObject jsonObject
	{
		get
		{
			// The search object is serialized on first use and the result is cached, so later
			// changes to search are not seen here.
			if( jsonObject_ == null )
			{
				jsonObject_ = new JsonObject( MiniJSON.Json.Serialize( search ) );
			}
			return jsonObject_;
		}
	}

	int userId
	{
		get { return jsonObject.GetInt( "user_id" ); }
	}

	UserFriendModel userFriend
	{
		// The friend list is searched again on each access; the result is null when this user is
		// not in it.
		get { return UserFriendModel.Find( x => x.friendUserId == userId ); }
	}

	//-------------------------------------------------------------------
	object search;
	int type = 1;

	public void Init( object search, int type )
	{
		this.search = search;
		this.type = type;
		Init();
	}

	public void UpdateUI()
	{
		GameObject helperPos = CustomGameObject.FindChild( Window, "HelperPos" );
		// Falls back to the window root when the prefab has no HelperPos anchor.
		if ( helperPos == null )
		{
			helperPos = Window;
		}

		GameObject go = FriendButtonAction.GenerateNonButton( helperPos, search );

		if ( type == 4 )
		{
			// In the detail layout the friend card is moved to y = 0.
			CustomGameObject.SetPositionY( go, 0f );

			GameView.UpdateButtonAction( CustomGameObject.FindChild( Buttons, "ButtonMail" ), new GameCore.Callback(ActionMail),1 );

			// お気に入り設定
			UserFriendModel friend = userFriend;
			// Without a friend record, neither favourite button is touched.
			if ( friend != null )
			{
				GameObject onGo = CustomGameObject.FindChild( Window, "Favorite/ButtonFavoriteOn" );
				GameObject offGo = CustomGameObject.FindChild( Window, "Favorite/ButtonFavoriteOff" );
				// Only one favourite button is shown. A favourite friend gets the Off button wired
				// to removal; any other friend gets the On button wired to adding.
				if ( friend.IsFriendFavorite )
				{
					offGo.SetActive( true );
					onGo.SetActive( false );
					GameView.UpdateButtonAction( offGo, new GameCore.Callback(ActionRemoveFavorite),1 );
				}
				else
				{
					offGo.SetActive( false );
					onGo.SetActive( true );
					GameView.UpdateButtonAction( onGo, new GameCore.Callback(ActionAddFavorite),1 );
				}
			}
		}
	}

	public void ActionMail()
	{
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().SendConfirm( jsonObject.GetInt( "user_id" ) ) );
	}

	public override void ActionOK()
	{
		// Type 4 passes the whole search object to RemoveConfirm, while the other types send only
		// user_id.
		if( type == 1 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Request( jsonObject.GetInt( "user_id" ) ) );
		else if( type == 2 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Apply( jsonObject.GetInt( "user_id" ) ) );
		else if( type == 3 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Reject( jsonObject.GetInt( "user_id" ) ) );
		else if( type == 4 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().RemoveConfirm( search ) );
		else if( type == 5 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Remove( jsonObject.GetInt( "user_id" ) ) );
		else if( type == 6 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().BattleRequest( jsonObject.GetInt( "user_id" ) ) );

		// Every type closes the window here, including an unknown type that starts nothing.
		Destroy ( this.gameObject );
	}

	public override void ActionNG()
	{
		// NG on approval opens the reject confirmation, and NG on type 6 returns to the dungeon
		// route; other types only take the base close.
		if( type == 2 )
		{
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().RejectConfirm( search ) );
		}
		else if( type == 6 )
		{
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route() );
		}

		base.ActionNG();
	}

	void ActionAddFavorite()
	{
		if( type == 4 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().AddFavorite( jsonObject.GetInt( "user_id" ) ) );
		// base.ActionNG is called directly, so the type-specific NG branches are not run when a
		// favourite is toggled.
		base.ActionNG();
	}

	void ActionRemoveFavorite()
	{
		if( type == 4 )
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().RemoveFavorite( jsonObject.GetInt( "user_id" ) ) );
		base.ActionNG();
	}

	void Update()
	{
		// 自動で押す
		if( UserModel.myUser.isDebugOptionAutoSpeed && ! isPlayingAnimation())
		{
			ActionNG();
		}
	}
}
