/*
 * Builds a dungeon information window for one master dungeon id. Create looks the dungeon up and,
 * for non-story dungeons, hands off to CreateInfo. CreateInfo uses a richer prefab and fills the
 * boss and reward slots through UpdateUI. Story dungeons instead get a plain text window whose
 * body is the scenario text. The id stored by Init is the only state: the dungeon, option and
 * user-progress properties re-query the models from it on every access, so Init must run before
 * UpdateUI or before any text property is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonInfoWindowAction : CommonWindowAction 
{
	int masterDungeonId;

	public static GameObject Create( GameObject parent, int depth, int masterDungeonId )
	{
		// Find's result is used without a null check, so the id must exist in the master dungeon
		// data.
		MasterDungeonModel dungeon = MasterDungeonModel.Find( x => x.id == masterDungeonId );
		if ( ! dungeon.IsStory() )
		{
			return CreateInfo( parent, depth, masterDungeonId );
		}

		GameObject go = GameView.CreatePanel( "Window/Warning3", parent, depth );
		var script = CustomGameObject.AddComponentSafe<DungeonInfoWindowAction>( go );
		// The inner panel is set one depth above the outer panel so it draws on top of it.
		script.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		script.Init( masterDungeonId );
		script.PlayWindow();
		
		return go;
	}

	public static GameObject CreateInfo( GameObject parent, int depth, int masterDungeonId )
	{
		GameObject go = GameView.CreatePanel( "Dungeon/DungeonInfoWindow", parent, depth );
		var script = CustomGameObject.AddComponentSafe<DungeonInfoWindowAction>( go );
		script.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		script.Init( masterDungeonId );
		script.UpdateUI();
		script.PlayWindow();
		return go;
	}

	protected override string title{get{return "ダンジョン情報";}}
	protected override string detail
	{
		get
		{
			string detail = string.Empty;
			MasterDungeonModel dungeon = this.dungeon;

			if ( dungeon.IsStory() )
			{
				detail = dungeon.scenarioDetail;
			}
			else
			{
				// Non-story text is a run of sections: the continue rule, the first-clear reward,
				// the first S-clear reward, then the treasures one per line, or the fallback word
				// when the option lists none.
				detail += "＜コンテニュー＞\n\n";
				detail += ContinueText(dungeon);
				detail += "\n";
				detail += "\n";

				detail += "＜初回クリア報酬＞\n\n";
				// A reward not yet earned, including when there is no progress record at all, is
				// tinted yellow; an earned one is grey with a prefix. The trailing [-] closes the
				// NGUI colour tag either way.
				detail += ( userDungeon == null || ! userDungeon.isClear ? "[FFFF00]" : "[AAAAAA]獲得済 " ) + option.firstClearGameReward.displayName + "[-]\n";
				detail += "\n";
		
				detail += "＜初回Sクリア報酬＞\n\n";
				detail += ( userDungeon == null || ! userDungeon.isClearS ? "[FFFF00]" : "[AAAAAA]獲得済 " ) + option.sClearGameReward.displayName + "[-]\n";
				detail += "\n";
		
				detail += "＜ダンジョントレジャー＞\n\n";
				if ( option.treasureGameRewards.Count > 0 )
				{
					var rewards = new List<string>();
					foreach( var rew in option.treasureGameRewards )
					{
						rewards.Add( "[FFFF00]" + rew.displayName + "[-]" );
					}
					detail += string.Join( "\n", rewards.ToArray() );
				}
				else 
				{
					detail += "なし";
				}

				detail += "\n\n※クリア時にランダムで入手できます。\nダンジョントレジャー毎に入手確率が異なります。";
			}
			return detail;
		}
	}
	private string ContinueText(MasterDungeonModel dungeon)
	{
		// A negative continueMode gives the plain allowed text, zero gives the not-allowed text,
		// and a positive value is printed with a limit suffix, e.g. 3 gives "3" followed by that
		// suffix.
		if ( dungeon.continueMode < 0 )
		{
			return "可能";
		}
		else if ( dungeon.continueMode == 0 )
		{
			return "不可能";
		}
		else 
		{
			return dungeon.continueMode + "回まで可能";
		}
	}
	protected override string buttonTextNG{get{return "閉じる";}}
	
	//-------------------------------------------------------------------
	MasterDungeonModel dungeon
	{
		// Each access runs a fresh model search; nothing is cached between reads.
		get { return MasterDungeonModel.Find( x => x.id == masterDungeonId ); }
	}

	MasterDungeonOptionModel option
	{
		get { return MasterDungeonOptionModel.Find( x => x.masterDungeonId == masterDungeonId ); }
	}

	UserDungeonModel userDungeon
	{
		get { return UserDungeonModel.Find( x => x.masterDungeonId == masterDungeonId ); }
	}

	//-------------------------------------------------------------------

	public void Init( int masterDungeonId )
	{
		// The id is stored before the base setup runs, so any property read during that setup
		// resolves to this dungeon.
		this.masterDungeonId = masterDungeonId;
		SingleMode();
		Init();
	}

	public void UpdateUI()
	{
		BossInfo();
		DungeonInfo();
	}

	void BossInfo()
	{
		// A layout without this child skips the boss section entirely.
		GameObject bossInfo = CustomGameObject.FindChild( Window, "ScrollPanel/Info/BossInfo" );
		if( bossInfo == null )
		{
			return;
		}

		MasterEnemyModel boss = dungeon.GetLastQuestBoss();
		if ( boss == null )
		{
			// With no last-quest boss, the NoBoss marker is shown instead of a unit model.
			GameObject noBoss = CustomGameObject.FindChild( bossInfo, "NoBoss" );
			if( noBoss != null )
			{
				noBoss.SetActive( true );
			}
			return;
		}

		GameObject unitPos = CustomGameObject.FindChild( bossInfo, "UnitPos");
		if( unitPos != null)
		{
			MasterUnitDollAction.Create( unitPos, boss.masterUnit, 0, 0 );
		}
	}

	void DungeonInfo()
	{
		GameObject info = CustomGameObject.FindChild( Window, "ScrollPanel/Info" );
		if( info == null )
		{
			return;
		}

		MasterDungeonModel dungeon = this.dungeon;

		UILabel continueDetail = CustomGameObject.FindComponent<UILabel>( info, "Continue/Detail" );
		if ( continueDetail != null )
		{
			continueDetail.text = ContinueText(dungeon);
		}

		GameObject clearPos = CustomGameObject.FindChild( info, "Clear/ButtonDropPos" );
		bool isClear = userDungeon != null && userDungeon.isClear;
		// The cleared flag is passed through so the drop button can show the reward as already
		// earned.
		ButtonDropAction.Create( clearPos, option.firstClearGameReward, isClear );

		GameObject clearSPos = CustomGameObject.FindChild( info, "ClearS/ButtonDropPos" );
		bool isClearS = userDungeon != null && userDungeon.isClearS;
		ButtonDropAction.Create( clearSPos, option.sClearGameReward, isClearS );

		var treasures = option.treasureGameRewards;
		GameObject treasurePos = CustomGameObject.FindChild( info, "Treasure" );
		for ( int i = 0; i < treasures.Count; i++ )
		{
			// Slots are found by name: index 0 maps to ButtonDropPos01 and index 1 to
			// ButtonDropPos02. Rewards with no matching slot in the prefab are skipped.
			GameObject dropPos = CustomGameObject.FindChild( treasurePos, "ButtonDropPos0" + (i+1) );
			if( dropPos == null ) continue;
			ButtonDropAction.Create( dropPos, treasures[i] );
		}
	}

	public override void ActionNG()
	{
		// Closing only destroys the window; no other action is started.
		Destroy( gameObject );
	}
}
