/*
 * Shows the post-battle quest result screen: rank and gained experience, animated unit experience
 * gauges, dropped items and units, then a move to home, the dungeon lobby or the dungeon end.
 * Create or CreateForDebug builds the panel, Init or InitForDebug records pre-battle values and
 * the gains, and UpdateUI fills every section and starts ExecuteWaitDropUnit. That coroutine holds
 * until Play has run ApplyResult, then switches to the drop page through Action1. Gauge coroutines
 * are kept in stackCoroutine so Action2 can stop them before the next scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestResultAction : CommonAction {

    /// <summary>
    /// Parsed result JSON; every later step reads the gains and the dropped unit ids from it.
    /// </summary>
    JsonObject result;
    /// <summary>
    /// Set by InitForDebug and cleared by Init; it makes UpdateBg skip the dungeon background and
    /// makes Action2 return to home instead of the dungeon.
    /// </summary>
    bool isDebug;

    // 戦闘前の情報.
    int beforeUserRank;
    int beforeUserNeed;
    int beforeUserExp;
    /// <summary>
    /// Dropped items as one string of comma- or underscore-separated entries, each split on ':' by
    /// UpdateDropItem.
    /// </summary>
    string items = string.Empty;

    /// <summary>
    /// Gains read from add_user_exp, add_unit_exp and add_job_exp; addUnitExp is also the amount
    /// each unit gauge animates by.
    /// </summary>
    int addExp;
    int addUnitExp;
    int addJobExp;

    // コルーチン
    List<Coroutine> stackCoroutine = new List<Coroutine>();

    /// <summary>
    /// 呼び出し
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="json"></param>
    public static GameObject Create( GameObject parent, int depth, string json ) {

		// Init must run before UpdateUI, because UpdateUI draws from the fields Init fills.
		GameObject panel = GameView.CreateUIPanel< QuestResultAction >( "Battle/Result", parent, depth );
		QuestResultAction action = CustomGameObject.AddComponentSafe< QuestResultAction >( panel );
        action.Init( json );
        action.UpdateUI();

		return panel;
    }

    /// <summary>
    /// デバッグからの呼び出し
    /// </summary>
    /// <param name="parent"></param>
    public static GameObject CreateForDebug( GameObject parent, int depth ) {
		GameObject panel = GameView.CreateUIPanel< QuestResultAction >( "Battle/Result", parent, depth );
		QuestResultAction action = CustomGameObject.AddComponentSafe< QuestResultAction >( panel );
        action.InitForDebug();
        action.UpdateUI();

		return panel;
    }
    
    /// <summary>
    /// 選択肢1
    /// </summary>
    /// <value>The selection1.</value>
    GameObject Selection1 { get { return CustomGameObject.FindChild( MainPanel, "Selection1" ); } }
    /// <summary>
    /// 選択肢2
    /// </summary>
    /// <value>The selection2.</value>
    GameObject Selection2 { get { return CustomGameObject.FindChild( MainPanel, "Selection2" ); } }

    /// <summary>
    /// 選択肢3
    /// </summary>
    /// <value>The selection3.</value>
    GameObject Selection3 { get { return CustomGameObject.FindChild( MainPanel, "Selection3" ); } }

    /// <summary>
    /// 選択肢4
    /// </summary>
    /// <value>The selection4.</value>
    GameObject Selection4 { get { return CustomGameObject.FindChild( MainPanel, "Selection4" ); } }
    
    /// <summary>
    /// 選択肢5
    /// </summary>
    /// <value>The selection5.</value>
    GameObject Selection5 { get { return CustomGameObject.FindChild( MainPanel, "Selection5" ); } }



    GameObject UnitExp { get { return CustomGameObject.FindChild( MainPanel, "UnitExp" ); } }

    /// <summary>
    /// Scroll panel inside Selection5 that holds the dropped item buttons; Init gives it a higher
    /// draw depth than MainPanel.
    /// </summary>
    GameObject ScrollPanelSel5 { get { return CustomGameObject.FindChild( Selection5, "ScrollPanel" ); } }

    /// <summary>
    /// 次へボタン(1回目)
    /// </summary>
    /// <value>The button next1.</value>
    GameObject ButtonNext1 { get { return CustomGameObject.FindChild( MainPanel, "Button" ); } }
    
    /// <summary>
    /// 次へボタン(2回目)
    /// </summary>
    /// <value>The button next2.</value>
    GameObject ButtonNext2 { get { return CustomGameObject.FindChild( MainPanel, "Button2" ); } }
    
    /// <summary>
    /// 背景
    /// </summary>
    /// <value>The background sprite.</value>
    UISprite BgSprite { get { return CustomGameObject.FindComponent<UISprite>( gameObject, "Bg" ); } }

    /// <summary>
    /// ダンジョン
    /// </summary>
    /// <value>The master dungeon.</value>
    MasterDungeonModel masterDungeon { get { return BaseGameBattle.masterDungeon; } }


    #region デバッグ用

    /// <summary>
    /// デバッグ用
    /// </summary>
    public void InitForDebug() {
        // Fixed sample result, so the screen can be opened without a battle.
        result = new JsonObject( "{\"add_user_exp\": 1000,\"add_unit_exp\": 1000,\"add_user_unit_id\": [],\"add_job_exp\": 222,\"add_money\": 0,\"add_rank_point\": 0,\"add_medal\": 0,\"info_tips\": {\"id\": 1,\"title\": \"ヘルプを見てみよう\",\"detail\": \"わからないことがあったらメニューのヘルプを見てみよう！\",\"type\": 1,\"status\": 1,\"update\": \"2016-02-14 12:46:27\",\"create\": \"0000-00-00 00:00:00\"},\"user_arena_battle_rank\": {\"id\": 2,\"user_id\": 58,\"rank\": 2,\"now_point\": 100,\"max_point\": 100,\"now_medal\": 7,\"now_bp\": 4,\"battle_type\": 0,\"battle_id\": 0,\"battle_lastdate\": \"2016-02-26 21:15:45\",\"first_stone_flg\": 1,\"status\": 1,\"create\": \"2016-02-18 12:29:51\",\"update\": \"2016-03-03 10:55:49\"},\"user_dungeon_action\": {\"id\": 4,\"user_id\": 58,\"master_dungeon_id\": 1011,\"user_unit_temp_id\": 0,\"party_number\": 1,\"continue_count\": 0,\"quest_clear_count\": 1,\"enemy_count\": 3,\"turn\": 4,\"use_items\": \"\",\"user_exp_rate\": 0,\"unit_exp_rate\": 0,\"job_exp_rate\": 0,\"money_rate\": 0,\"event_rate\": 0,\"status\": 1,\"create\": \"2016-02-18 12:19:01\",\"update\": \"2016-02-18 12:19:01\"},\"user_arena_action\": {\"id\": 18,\"user_id\": 58,\"type\": 0,\"mode\": 0,\"token\": \"0\",\"party_number\": 0,\"troops\": \"\",\"items\": \"\",\"units\": \"\",\"moneys\": \"\",\"status\": 1,\"create\": \"2016-02-24 22:00:37\",\"update\": \"2016-02-26 21:19:43\"},\"user_status\": {\"id\": 58,\"user_id\": 58,\"name\": \"\t\t冥コマンド\",\"game_money\": 1596,\"game_point\": 0,\"now_ap\": 0,\"level\": 18,\"exp\": 561,\"free_stone\": 1844,\"pay_stone\": 0,\"is_limit_break\": 1,\"last_ap_heal\": \"2000-01-01 00:00:00\",\"tutorial\": 1,\"status\": 1,\"create\": \"2016-02-18 12:18:38\",\"update\": \"2016-03-03 10:55:49\"},\"user_quest_action\": {\"id\": 3,\"user_id\": 58,\"master_quest_id\": 0,\"token\": \"0\",\"party_number\": 0,\"troops\": \"\",\"items\": \"\",\"units\": \"\",\"moneys\": \"\",\"status\": 1,\"create\": \"2016-02-18 12:24:55\",\"update\": \"2016-02-18 12:24:55\"},\"status\": true,\"maintenance\": false,\"now_date\": \"2016/03/03 10:55:49\",\"r_code\": \"BxbM\",\"login_num\": -1}" );
        items = "5100:5,5100:3,5100:1";

        // パーティー情報.
        BaseGameBattle.units = new List<GameBattleUnit>();

        var test = new List<GameBattleUnit>();
        // Takes owned units at positions 0, 1 and 5 of GetAllUnits, so this debug path needs at
        // least six owned units.
        test.Add( new GameBattleUnit( UserUnitModel.GetAllUnits()[ 0 ], 1, true ) );
        test.Add( new GameBattleUnit( UserUnitModel.GetAllUnits()[ 1 ], 2, true ) );
        test.Add( new GameBattleUnit( UserUnitModel.GetAllUnits()[ 5 ], 3, true ) );

        // Walks at most four party slots; slots past the end of the list are skipped, so a shorter
        // party works.
        for ( int i = 0 ; i < 4 ; i ++ ) {
            if ( test.Count <= i ) { continue; }
            GameBattleUnit unit = test[ i ];

            var userUnit = UserUnitModel.Find( ( x ) => x.id == unit.masterId );
            unit.unitBeforeLv = userUnit.lv;
            unit.unitBeforeExp = userUnit.exp;
            unit.jobBeforeExp = userUnit.nowUserJob.exp;
            unit.jobBeforeLv = userUnit.nowUserJob.level;
        }

        // 戦闘前のユーザー情報.
        beforeUserRank = UserModel.myUser.level;
        beforeUserNeed = UserModel.myUser.needExp;
        beforeUserExp = UserModel.myUser.exp;

        // ■ 取得情報
        addExp = result.GetInt( "add_user_exp" );
        addUnitExp = result.GetInt( "add_unit_exp" );
        addJobExp = result.GetInt( "add_job_exp" );

		// MainPanel draws one step above this panel and the item scroll panel two steps above, so
		// the item list shows over the main panel.
		MainPanel.GetComponent< UIPanel >().depth = gameObject.GetComponent< UIPanel > ().depth + 1;
		ScrollPanelSel5.GetComponent< UIPanel >().depth = gameObject.GetComponent< UIPanel > ().depth + 2;

        isDebug = true;
    }
    #endregion

    /// <summary>
    /// 新しく使用する場合はこちらを呼ぶようにしてください
    /// </summary>
    /// <param name="result"></param>
    public void Init( string result ) {

		// Same depth layering as the debug path: main panel at own depth + 1, item scroll panel at
		// own depth + 2.
		MainPanel.GetComponent< UIPanel >().depth = gameObject.GetComponent< UIPanel > ().depth + 1;
		ScrollPanelSel5.GetComponent< UIPanel >().depth = gameObject.GetComponent< UIPanel > ().depth + 2;

        isDebug = false;
        this.result = new JsonObject( result );
        // Dropped items come from the user's stored quest items, not from the result JSON.
        items = UserModel.myUser.questItems;

        // パーティー情報.
        var players = BaseGameBattle.GetUnitByPlayers();

        // Records each party member's unit level, unit experience, job level and job experience
        // before the result is applied; this runs before UserUnitModel.Set below, which replaces
        // the unit data with the post-battle values.
        for ( int i = 0 ; i < 4 ; i ++ ) {
            if ( players.Count <= i ) { continue; }
            GameBattleUnit unit = players[ i ];

            var userUnit = UserUnitModel.Find( ( x ) => x.id == unit.masterId );
            unit.unitBeforeLv = userUnit.lv;
            unit.unitBeforeExp = userUnit.exp;
            unit.jobBeforeExp = userUnit.nowUserJob.exp;
            unit.jobBeforeLv = userUnit.nowUserJob.level;
        }

        // 戦闘前のユーザー情報.
        beforeUserRank = UserModel.myUser.level;
        beforeUserNeed = UserModel.myUser.needExp;
        beforeUserExp = UserModel.myUser.exp;

        SoundManager.Instance.PlayBGM( GameValue.bgmMenu );

        // ■ 取得情報
        addExp = this.result.GetInt( "add_user_exp" );
        addUnitExp = this.result.GetInt( "add_unit_exp" );
        addJobExp = this.result.GetInt( "add_job_exp" );

        // user_unit and user_job are optional in the result; each is applied only when present.
        if ( this.result.GetObject( "user_unit" ) != null ) {
            UserUnitModel.Set( this.result.GetObject( "user_unit" ) );
        }
        if ( this.result.GetObject( "user_job" ) != null ) {
            UserJobModel.Set( this.result.GetObject( "user_job" ) );
        }
    }


    // UI更新.
    public void UpdateUI() {
        // Both next buttons are wired here; Action1 moves to the drop page and Action2 leaves the
        // screen.
        GameView.UpdateButtonAction( ButtonNext1, Action1, 1 );
        GameView.UpdateButtonAction( ButtonNext2, Action2, 1 );

        UpdateRank();
        UpdateGetExp();
        UpdateDropItem();
        UpdateUnitExp();

        UpdateBg();

        ButtonNext1.SetActive( true );
        ButtonNext1.SetActive( false );
        Selection4.SetActive( false );
        Selection1.SetActive( true );

        // ドロップ更新用.
        StartCoroutine( ExecuteWaitDropUnit() );
    }

    /// <summary>
    /// 背景画像の更新
    /// </summary>
    public void UpdateBg() {
        // The background atlas comes from the battle's current dungeon, which the debug path has
        // no data for.
        if ( isDebug ) { return; }

        BgSprite.atlas = masterDungeon.bgAtlas;
        BgSprite.spriteName = "main";
    }

    /// <summary>
    /// Called once from UpdateUI and again from ApplyResult after the user data has been updated,
    /// so its text and gauge follow whatever UserModel holds at that moment.
    /// </summary>
    void UpdateRank() {

        // ■ ランク.
        var label = CustomGameObject.FindComponent< UILabel >( Selection1, "Rank" );
        if ( label != null ) {
            // An unchanged rank shows a single number; a change shows "before→now" with the new
            // value in yellow NGUI color markup, for example 17→18.
            if ( beforeUserRank == UserModel.myUser.level ) {
            	label.text = beforeUserRank.ToString();
			} else {
                label.text = beforeUserRank + "→[FFFF00]" + UserModel.myUser.level + "[-]";
			}
        }

        MasterLevelModel nowLv = MasterLevelModel.GetNowLevelStatus( UserModel.myUser.level );
        MasterLevelModel beforeLv = MasterLevelModel.GetNowLevelStatus( beforeUserRank );

        // 必要経験値.
        CustomGameObject.FindChild( Selection1, "Exp" ).GetComponent< UILabel >().text = "あと" + ( MasterLevelModel.GetNeedExp( UserModel.myUser.level ) - UserModel.myUser.exp );

        // ゲージ.
        GameView.UpdateSlider( CustomGameObject.FindChild( Selection1, "ExpBase" ), UserModel.myUser.exp, MasterLevelModel.GetNeedExp( UserModel.myUser.level ) );

        // Adds one line for each cap (units, items, friends) that is larger at the new level than
        // at the old level; if none grew, the joined text is empty.
        List< string > detailList = new List<string>();
        if ( beforeLv.unit_count < nowLv.unit_count ) {
            detailList.Add("-最大ユニット所持数が [FFFF00]" + nowLv.unit_count + "[-] になりました-" );
        }
        if ( beforeLv.item_count < nowLv.item_count ) {
            detailList.Add("-最大道具所持数が [FFFF00]" + nowLv.item_count + "[-] になりました-" );
        }
        if ( beforeLv.friend_count < nowLv.friend_count ) {
            detailList.Add("-最大フレンド数が [FFFF00]" + nowLv.friend_count + "[-] になりました-" );
        }
        CustomGameObject.FindChild( Selection1, "Detail" ).GetComponent< UILabel >().text = string.Join("\n",detailList.ToArray());
	}


    // 取得経験値.
    void UpdateGetExp() {
        CustomGameObject.FindChild( Selection1, "Value" ).GetComponent< UILabel >().text = "+ " + addExp.ToString();
        CustomGameObject.FindChild( Selection2, "Value" ).GetComponent< UILabel >().text = addUnitExp.ToString();
        CustomGameObject.FindChild( Selection3, "Value" ).GetComponent< UILabel >().text = addJobExp.ToString();
    }

    UILabel UnitExpLabel { get { return CustomGameObject.FindComponent< UILabel >( UnitExp, "Value" ); } }


    /// <summary>
    /// ユニットの経験値更新
    /// </summary>
    void UpdateUnitExp() {
        // Fills the shared unit gain label, then the four doll slots numbered 1 to 4.
        UnitExpLabel.text = "+ " + addUnitExp;
        UpdateUnitInfo( 1 );
        UpdateUnitInfo( 2 );
        UpdateUnitInfo( 3 );
        UpdateUnitInfo( 4 );
    }



    void UpdateUnitInfo( int index ) {
        // Slot objects are named UnitDollPos01 through UnitDollPos04, matched to the party member
        // with the same number.
        GameObject unitPos = CustomGameObject.FindChild( UnitExp, "UnitDollPos0" + index );

        GameBattleUnit unit = BaseGameBattle.GetUnitByPlayers().Find( ( x ) => x.partyMember == index );
        // An empty party slot hides its doll position instead of showing an empty doll.
        if ( unit == null ) {
            unitPos.SetActive( false );
            return;
        }
        ResultUnitDollAction act = ResultUnitDollAction.Create( unitPos, unit );

        UpdateUnitForUnit( unitPos, unit, act  );
    }

    void UpdateUnitForUnit( GameObject unitPos, GameBattleUnit unit, ResultUnitDollAction act  ) {
        var userUnit = UserUnitModel.Find( ( x ) => x.id == unit.masterId );

        // ■ ゲージ.
        var gage = CustomGameObject.FindComponent< UISlider >( unitPos, "ExpBase" );
        // Looks up the level row for the next unit level at the unit's rarity; its needExp is the
        // gauge maximum.
        var lv = MasterLevelUnitModel.Find( ( x ) => x.level == unit.unitLv + 1 && x.rare == userUnit.rare );
        if ( lv != null && !userUnit.isMaxLv ) {
            // The gauge starts at the pre-battle experience and animates upward in the coroutine,
            // which goes into stackCoroutine so Action2 can stop it.
            GameView.UpdateSlider( gage, unit.unitBeforeExp, lv.needExp );
            stackCoroutine.Add( StartCoroutine( CorutineUnitExpGage( unit, lv, unitPos, userUnit, act ) ) );
        } else {
            // With no next level row, or a unit already at max level, the gauge is set to a fixed
            // 0 of 1 and does not animate.
            GameView.UpdateSlider( gage, 0, 1 );
        }
    }

    IEnumerator CorutineUnitExpGage( GameBattleUnit unit, MasterLevelUnitModel lv, GameObject unitPos, UserUnitModel userUnit, ResultUnitDollAction act ) {
        if ( lv == null ) { yield break; }
        // Holds while the screen is fading, then waits 0.1 real seconds, so the animation is not
        // hidden behind the fade and is not affected by time scale.
        while ( GameCore.instance.isFade() ) {
            yield return null;
        }
        yield return new WaitForSecondsRealtime( 0.1f );

        var gage = CustomGameObject.FindComponent< UISlider >( unitPos, "ExpBase" );
        var exp = unit.unitBeforeExp + addUnitExp;
        var nowExp = unit.unitBeforeExp;
        var isLevelUp = false;
        float velocity = 0.0f;

        float nowExpf = nowExp;
        float targetExpf = exp;
        while ( true ) {
            // SmoothDamp only approaches the target, so rounding up with CeilToInt lets nowExp
            // reach it; for example 129.98 becomes 130 and passes the nowExp >= exp check. With a
            // gain of 0 the loop ends on its first pass.
            nowExpf = Mathf.SmoothDamp( nowExpf, targetExpf, ref velocity, 0.1f );
            nowExp = Mathf.CeilToInt( nowExpf );
            GameView.UpdateSlider( gage, nowExp, lv.needExp );
            // Stops early at a full gauge, because the level-up handling below works out the
            // remaining experience itself.
            if ( gage.value >= 1.0f ) {
                isLevelUp = true;
                break;
            }
            if ( nowExp >= exp ) { break; }
            yield return null;
        }
        if ( isLevelUp ) {

            // エフェクトを再生.
            CustomGameObject.FindChild( unitPos, "UnitLevelUp" ).SetActive( true );

            // Carries the experience over level by level: with 130 total and 100 needed, the level
            // goes up by one and 30 is left; if the next row needs 150, the loop stops and the
            // gauge shows 30 of 150.
            var nowLv = unit.unitBeforeLv;
            while ( true ) {
                // A missing row means no further level exists at this rarity, and the gauge is
                // drawn as 0 of 1.
                if ( lv == null ) { break; }
                var tempExp = exp - lv.needExp;
                if ( tempExp >= 0 ) {
                    ++ nowLv;
                    exp = tempExp;
                    lv = MasterLevelUnitModel.Find( ( x ) => x.level == nowLv + 1 && x.rare == userUnit.rare );
                } else {
                    break;
                }
            }
            if ( lv != null ) {
                GameView.UpdateSlider( gage, exp, lv.needExp );
            } else {
                GameView.UpdateSlider( gage, 0, 1 );
            }

            // Passes the final level to the doll and plays sound effect 83 once, however many
            // levels were gained.
            act.UpdateUILv( nowLv );

            SoundManager.Instance.PlaySE( 83 );
        }
        yield return null;
    }

    /// <summary>
    /// Builds the level label for the unit entry in Selection3 named "Unit" plus the party number;
    /// when the before and current levels differ, both are shown with the second one in yellow.
    /// </summary>
    void UpdateUnitForUnit( GameBattleUnit unit ) {
        var unitPos = CustomGameObject.FindChild( Selection3, "Unit" + unit.partyMember );
        var userUnit = UserUnitModel.Find( ( x ) => x.id == unit.masterId );

        // ■ Lv.
        string newVal;
        string oldVal;
        if ( unit.unitLv != unit.unitBeforeLv ) {
            newVal = "Lv." + unit.unitLv + "→[FFFF00]" + unit.unitBeforeLv + "[-]";
            oldVal = CustomGameObject.FindChild( unitPos, "Lv" ).GetComponent< UILabel >().text;
            // The label is written only when the new text differs from the text already shown.
            if ( newVal != oldVal ) {
                CustomGameObject.FindChild( unitPos, "Lv" ).GetComponent< UILabel >().text = newVal;
            }
        } else {
            newVal = "Lv." + unit.unitBeforeLv + string.Empty;
            oldVal = CustomGameObject.FindChild( unitPos, "Lv" ).GetComponent< UILabel >().text;
            if ( newVal != oldVal ) {
                CustomGameObject.FindChild( unitPos, "Lv" ).GetComponent< UILabel >().text = newVal;
            }
        }

        // 経験値.
        var next = MasterLevelUnitModel.Find( ( x ) => x.level == unit.unitBeforeLv + 1 && x.rare == userUnit.rare );
        // Remaining experience and the gauge use the row for the pre-battle level + 1; once maxLv
        // is no more than that level, or no row exists, it shows the max-level text with a 0-of-1
        // gauge.
        if ( next != null && userUnit.maxLv > unit.unitBeforeLv ) {
            CustomGameObject.FindChild( unitPos, "Exp" ).GetComponent< UILabel >().text = "あと" + ( next.needExp - unit.unitBeforeExp );
            GameView.UpdateSlider( CustomGameObject.FindChild( unitPos, "ExpBase" ), unit.unitBeforeExp, next.needExp );
        } else {
            CustomGameObject.FindChild( unitPos, "Exp" ).GetComponent< UILabel >().text = "最大Lvです";
            GameView.UpdateSlider( CustomGameObject.FindChild( unitPos, "ExpBase" ), 0, 1 );
        }
    }

    /// <summary>
    /// Job version of the unit entry: it shows job level and remaining job experience from
    /// MasterLevelJobModel, keyed by the main job's rarity, and caps at the current master job's
    /// maxLevel.
    /// </summary>
    void UpdateUnitForJob( GameBattleUnit unit ) {
        var unitPos = CustomGameObject.FindChild( Selection3, "Unit" + unit.partyMember );
        var userUnit = UserUnitModel.Find( ( x ) => x.id == unit.masterId );
        // ■ Lv.
        if ( unit.jobNowLv != unit.jobBeforeLv ) {
            CustomGameObject.FindChild( unitPos, "JobLv" ).GetComponent< UILabel >().text = "熟練度." + unit.jobNowLv + "→[FFFF00]" + unit.jobBeforeLv + "[-]";

        } else {
            CustomGameObject.FindChild( unitPos, "JobLv" ).GetComponent< UILabel >().text = "熟練度." + unit.jobBeforeLv;
            // The learned-skill label is cleared only when the job level is unchanged.
            CustomGameObject.FindChild( unitPos, "LearnSkill" ).GetComponent< UILabel >().text = string.Empty;

        }

        // 経験値.
        var next = MasterLevelJobModel.Find( ( x ) => x.level == unit.jobBeforeLv + 1 && x.rare == userUnit.mainJob.rare );
        if ( next != null && userUnit.nowMasterJob.maxLevel > unit.jobBeforeLv ) {
            CustomGameObject.FindChild( unitPos, "JobExp" ).GetComponent< UILabel >().text = "あと" + ( next.needExp - unit.jobBeforeExp );
        } else {
            CustomGameObject.FindChild( unitPos, "JobExp" ).GetComponent< UILabel >().text = "最大熟練度です";
        }
    }

    /// <summary>
    /// アイテムドロップ更新
    /// </summary>
    void UpdateDropItem() {

        var scrollPanel = ScrollPanelSel5;
        var items = CustomGameObject.FindChild( scrollPanel, "Objects" );

        // カンマで区切る.
        string[] formatItem = this.items.Split( new char[] { ',', '_' } );
        // 0で来る場合があるので取り除く
        List<string> result = new List<string>();
        foreach( var item in formatItem ) {
            // An empty slot comes as "0" (or "0:0"): an item id of 0 is dropped here, keeping it out
            // of the count and out of the empty check.
            if ( item.Split( ':' )[ 0 ] == "0" ) { continue; }
            result.Add( item );
        }
        // 持ち物がない場合は閉じる.
        if ( CustomList.IsEmpty( result ) ) {
			scrollPanel.SetActive( false );
			CustomGameObject.FindChild( Selection5, "Window" ).SetActive( false );
            return;
        }

        CustomGameObject.FindChild( Selection5, "ItemNone" ).SetActive( false );

        for ( int i = 0 ; i < result.Count ; i ++ ) {
			// Each button goes under the "Objects" child and is named Show0, Show1 and so on, in
			// string order.
			GameObject prefab = ItemDropButtonAction.Generate( items, result[ i ], i );
			prefab.name = "Show" + i;
			// Drag-scroll components on each button and on the window let a drag that starts on
			// them move the item list.
			prefab.AddComponent <UIDragScrollView> ().scrollView = scrollPanel.GetComponent<UIScrollView>();
        }

		CustomGameObject.FindChild( Selection5, "Window" ).AddComponent<UIDragScrollView>().scrollView = scrollPanel.GetComponent <UIScrollView>();
        CustomGameObject.FindComponent< UILabel >( Selection5, "Num" ).text = "(" + result.Count + ")";
    }

    /// <summary>
    /// ユニットドロップ更新
    /// </summary>
    public void UpdateDropUnit() {

        var unitIds = result.GetListToInt( "add_user_unit_id" );
        // Returns with no change when add_user_unit_id is missing or empty, so the "None"
        // placeholder stays visible.
        if ( CustomList.IsEmpty( unitIds ) || 1 > unitIds.Count ) { return; }
		CustomGameObject.FindChild( Selection4, "None").SetActive( false );

		var mainScrollView = CustomGameObject.FindComponent< UIScrollView > ( Selection4, "ScrollPanel" );
		var mainGrid = CustomGameObject.FindComponent< UIGrid > ( mainScrollView.gameObject, "Objects" );
		var mainGridGameObject = mainGrid.gameObject;

        // ドロップ.
        for ( int i = 0 ; i < unitIds.Count ; i ++ ) {
            // Creates one doll per dropped id under the grid, with drag scrolling enabled on each
            // one.
            GameObject dropUnit = DefaultDollAction.CreateNonPartyLabel( mainGridGameObject, unitIds[ i ] );
			DefaultDollAction action = dropUnit.GetComponent< DefaultDollAction >();

            action.OnDragScrollView();
        }

		// Reposition lays out the new dolls first, and ResetPosition then moves the scroll view
		// back to its start using that layout.
		mainGrid.Reposition();
		mainScrollView.ResetPosition();

        if ( !CustomList.IsEmpty( unitIds ) ) {
            CustomGameObject.FindComponent< UILabel >( Selection4, "Num" ).text = "(" + unitIds.Count + ")";
        }
    }

    /// <summary>
    /// Uses the same empty check as UpdateDropUnit, so it is true exactly when UpdateDropUnit would
    /// add dolls.
    /// </summary>
    public bool IsDropUnit() {

        var unitIds = result.GetListToInt( "add_user_unit_id" );
        if ( CustomList.IsEmpty( unitIds ) || 1 > unitIds.Count ) { return false; }
        return true;
    }


    /// <summary>
    /// クリアアクション
    /// </summary>
    public void Action() {
        UpdateDropUnit();
        Selection1.SetActive(false);
        Selection2.SetActive(false);
        Selection3.SetActive(false);
        Selection4.SetActive(true);
        Selection5.SetActive(true);
        ButtonNext1.SetActive(false);
        ButtonNext2.SetActive(true);

        var scrollPanel = ScrollPanelSel5;
        scrollPanel.GetComponent<UIScrollView>().ResetPosition();

        GameCore.instance.ActiveClick( true );
    }

    public void Action1() {
        // Clicks are turned off before the page switch; Action turns them back on at its end.
        GameCore.instance.ActiveClick( false );
        Action();
    }

    /// <summary>
    /// Applies the result to the user data first, then refreshes the rank display, so the rank
    /// label and gauge show the values after the battle. ExecuteWaitDropUnit waits for
    /// isResultApplied, which is only set here.
    /// </summary>
    private IEnumerator ApplyResult() {
        // ユーザー情報を更新するJunctionが死んでるので泣く泣くこっち.
        yield return StartCoroutine( GameData.JunctionForUser( result ) );
        // Runs only after JunctionForUser has finished, because the yield waits for that nested
        // coroutine.
        GameValue.SetDataForUser( result );

        yield return null;

        // フェードアウトの終了まで待って.
        if ( GameCore.instance.isFade() ) {
            yield return null;
        }

        // ランク更新.
        UpdateRank();

        isResultApplied = true;
    }

    public void Action2() {
        // Stops every unit gauge animation before the scene change.
        foreach ( var coroutine in stackCoroutine ) {
            StopCoroutine( coroutine );
        }

        if ( isDebug ) {
            GameCore.instance.StartCoroutine( GameCore.instance.LoadC< HomeController >().MainFromNonTitle() );
        } else {
            // When the current section number is past the section count, the dungeon ends;
            // otherwise control returns to the dungeon lobby.
            if ( BaseGameBattle.nowSection > BaseGameBattle.sectionCount ) {
                GameCore.instance.StartCoroutine( GameCore.instance.LoadC< DungeonController >().End() );
                return;
            }

            GameCore.instance.StartCoroutine( GameCore.instance.LoadC< DungeonController >().Lobby() );
        }
        
    }

    public void Play() {
        // This is the only place ApplyResult starts, so ExecuteWaitDropUnit keeps waiting until
        // Play is called.
        StartCoroutine( ApplyResult() );
    }


    bool isPlaySeForUnitExp { get { return !isPlayExp && !isPlayExp; } }
    bool isPlaySeForJobExp { get { return !isPlayUnitExp && !isPlayExp; } }

    /// <summary>
    /// Set only at the end of ApplyResult and polled by ExecuteWaitDropUnit.
    /// </summary>
    bool isResultApplied;
    bool isPlayExp;
    bool isPlayUnitExp;
    /// <summary>
    /// Waits at least one frame, then waits until ApplyResult has finished, and then moves on to the
    /// drop page by itself.
    /// </summary>
    public IEnumerator ExecuteWaitDropUnit() {
        yield return null;
        while( !isResultApplied ) { yield return null; }

        // Action1 already shows Selection4 and swaps the buttons; the lines after it set the same
        // visibility again.
        Action1();

        // 表示.
        Selection4.SetActive( true );
        Selection1.SetActive( false );

        ButtonNext1.SetActive( false );
        ButtonNext2.SetActive( true );

        // デバッグなら.
        if ( UserModel.myUser.isDebugOptionAutoSpeed ) {
            yield return new WaitForSeconds( 0.5f );
            Action1();
            yield return null;
            yield return null;
            Action2();
        }
    }
}
