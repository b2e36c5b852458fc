/*
 * Shows a one-button tip window whose title and body come from a dictionary, then moves the game
 * on when it closes. After a win it either starts a friend flow with the first helper unit or
 * returns to the dungeon route; otherwise it opens the battle-lose result. Create and CreateForWin
 * differ only in the isWin flag that their Init methods set.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoTipsWindowAction : CommonWindowAction 
{
	public static object temp;
	bool isWin = false;

	Dictionary<string,object> list = new Dictionary<string, object>(); 

	public static GameObject Create( GameObject parent, int depth, object data )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning", parent, depth );
		go.SetActive( false );
		go.AddComponent<InfoTipsWindowAction>();
		go.GetComponent<InfoTipsWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<InfoTipsWindowAction>().Init( data );
		go.GetComponent<InfoTipsWindowAction>().UpdateUI();
		go.GetComponent<InfoTipsWindowAction>().PlayWindow();
		return go;
	}

	public static GameObject CreateForWin( GameObject parent, int depth, object data )
	{
		GameObject go = GameView.CreatePanel( "Window/Warning", parent, depth );
		go.SetActive( false );
		go.AddComponent<InfoTipsWindowAction>();
		go.GetComponent<InfoTipsWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<InfoTipsWindowAction>().InitForWin( data );
		go.GetComponent<InfoTipsWindowAction>().UpdateUI();
		go.GetComponent<InfoTipsWindowAction>().PlayWindow();
		return go;
	}

	protected override string title{ get{ return list["title"].ToString(); } }
	protected override string detail { get { return list["detail"].ToString(); } }
	protected override string buttonTextNG{get{return "閉じる";}}

	//-------------------------------------------------------------------

	public void Init( object data )
	{
		// The data must be a Dictionary<string,object> with title and detail keys. Any other type
		// leaves list null, and the title and detail properties then throw.
		list = data as Dictionary<string, object>;
		SingleMode();
		Init();
		isWin = false;
	}

	public void InitForWin( object data )
	{
		list = data as Dictionary<string, object>;
		SingleMode();
		Init();
		isWin = true;
	}

	public void UpdateUI()
	{
	}

	void Update()
	{
		// 自動で押す
		if( UserModel.myUser.isDebugOptionAutoSpeed && ! isPlayingAnimation())
		{
			ActionNG();
		}
	}

	public override void ActionNG()
	{
		if ( isWin )
		{
			// フレンドに申請
			var helpers = BaseGameBattle.GetUnitByHelpers();
			// A predicate that accepts every element returns the first helper, or null when there
			// is none.
			GameBattleUnit unit = helpers.Find( x => true );
			// The friend flow starts only for a helper with a positive user id who is not already
			// a friend; every other case goes to the dungeon route.
			if ( unit != null && unit.userId > 0 && ! UserFriendModel.CheckFriend( unit.userId ) )
			{
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<FriendController>().Battle( unit.userId ) );
			}
			else
			{
				GameCore.instance.StartCoroutine( GameCore.instance.LoadC<DungeonController>().Route() );
			}
		}
		else
		{
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<BattleController>().LoseResult() );
		}
		// The coroutines were started on GameCore.instance, so destroying the window here does not
		// stop them.
		Destroy( gameObject );
	}
}
