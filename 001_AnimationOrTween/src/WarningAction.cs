/*
 * Builds modal warning and confirmation dialogs and runs the follow-up action that each button
 * triggers. Each static factory creates a panel from a prefab path under a parent (usually
 * GameCore.instance.Main). It then attaches a WarningAction and raises the inner MainPanel one
 * depth above the panel. Next it fills the title and detail, assigns callbackOK and/or callbackNG,
 * and calls UpdateConfirmButton to bind those callbacks to ButtonOK and ButtonNG. It calls
 * PlayWindow last. The Action* instance methods start a controller coroutine on GameCore.instance
 * and then call ActionClose; several of them depend on shared state in UserModel.myUser and
 * GameValue.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarningAction : CommonWindowAction
{
	/// <summary>
	/// Not called by the factories here; they attach the component with AddComponent (or
	/// AddComponentSafe) on the newly created panel.
	/// </summary>
	public WarningAction(){}

	/// <summary>
	/// Unlike the other factories, this one sets no text or callbacks and skips PlayWindow. It
	/// plays the Window's TweenScale forward directly, so the caller must fill in content and
	/// buttons.
	/// </summary>
	public static GameObject Create(GameObject parent ,int depth){
		GameObject window = GameView.CreatePanel("Window/Warning" ,parent,depth);
		window.AddComponent<WarningAction>();
		// MainPanel gets depth+1 so that, under NGUI's panel ordering, it draws above the panel
		// created at depth.
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		window.GetComponent<WarningAction>().Window.GetComponent<TweenScale>().PlayForward();
		return window;
	}

	/// <summary>
	/// UpdateUI makes OK simply close the window and leaves callbackNG alone. If callbackNG is
	/// null, UpdateConfirmButton hides ButtonNG and centres ButtonOK, giving a single-button
	/// notice.
	/// </summary>
	public static GameObject Create(string title,string detail,int depth=220){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,depth);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		window.GetComponent<WarningAction>().UpdateUI(title,detail);
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	/// <summary>
	/// The same single-button notice as Create(title,detail), but both button labels are set to
	/// buttonName. Whichever button stays visible therefore shows that text.
	/// </summary>
	public static GameObject CreateSingle(string title,string detail,string buttonName,int depth=220){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,depth);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		window.GetComponent<WarningAction>().UpdateUI(title,detail);
		window.GetComponent<WarningAction>().PlayWindow();
		window.GetComponent<WarningAction>().UpdateLabelButtonNG(buttonName);
		window.GetComponent<WarningAction>().UpdateLabelButtonOK(buttonName);
		return window;
	}

	/// <summary>
	/// The OK closure captures act. Clicking OK runs yesCallback first and then closes this window,
	/// so the callback runs while the dialog still exists. callbackNG is not assigned here.
	/// </summary>
	public static GameObject Create(string title,string detail,GameCore.Callback yesCallback,int depth=220){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,depth);
		var act = window.AddComponent<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		act.SettingTitle(title);
		act.SettingDetail(detail);
		act.callbackOK = () => {
			Debug.Log(yesCallback);
			yesCallback();
			act.ActionClose();
		};
		act.UpdateConfirmButton();
		act.PlayWindow();
		return window;
	}

	/// <summary>
	/// Two-button variant: each closure runs its caller-supplied callback and then closes the
	/// window. Both callbacks are invoked without a null check, so callers must pass non-null
	/// delegates.
	/// </summary>
	public static GameObject CreateOkAndNg(string title,string detail,GameCore.Callback yesCallback,GameCore.Callback noCallback,int depth=220){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,depth);
		var act = window.AddComponent<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		act.SettingTitle(title);
		act.SettingDetail(detail);
		act.callbackOK = () => {
			Debug.Log(yesCallback);
			yesCallback();
			act.ActionClose();
		};
		act.callbackNG = () => {
			noCallback();
			act.ActionClose();
		};
		// Called only after both callbacks are assigned, because UpdateConfirmButton decides which
		// buttons to hide from their null state at the time of the call.
		act.UpdateConfirmButton();
		act.PlayWindow();
		return window;
	}

	public static GameObject CreateSingle(string title,string detail,string buttonName,GameCore.Callback yesCallback,int depth=220){
		// Reuses the yesCallback Create above, so OK runs yesCallback and then closes. The labels
		// are relabelled only after that window is fully built.
		GameObject window = Create(title,detail,yesCallback,depth);
		window.GetComponent<WarningAction>().UpdateLabelButtonNG(buttonName);
		window.GetComponent<WarningAction>().UpdateLabelButtonOK(buttonName);
		return window;
	}

	/// <summary>
	/// Same as Create(title,detail) but built from the Window/Warning3 prefab.
	/// </summary>
	public static GameObject Create3(string title,string detail,int depth=220){
		GameObject window = GameView.CreatePanel("Window/Warning3" ,GameCore.instance.Main,depth);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		window.GetComponent<WarningAction>().UpdateUI(title,detail);
		window.GetComponent<WarningAction>().PlayWindow();
		return window;	
	}
	
	/// <summary>
	/// Fixed depth 220 (MainPanel 221). NG leads to a second retire-confirm window at depth 230,
	/// which sits above this one.
	/// </summary>
	public static GameObject CreateForBattleRetry(){
		GameObject window = GameView.CreatePanel("Window/BattleWarning",GameCore.instance.Main,220);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 220+1;
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionBattleRetryNG;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBattleRetryOK;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionBattleRetryOK(){
		// The arena check comes first: rank, rank-up and challenge battles all restart through
		// ArenaController using arenaPartyNumber as the selected party. Only if none of those
		// flags is set are quest, then coop, considered. Any other state returns to home.
		if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle || UserModel.myUser.isChallengeBattle) {
			GameValue.selectParty = UserModel.myUser.arenaPartyNumber;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().BattleStart());
		} else if(UserModel.myUser.isQuest){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
		} else if(UserModel.myUser.isCoop){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().BattleStart(false,null));
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());			
		}
		// Closing comes after the coroutine is started, so the next scene load is already queued
		// when the window goes away.
		ActionClose();
	}

	public void ActionBattleRetryNG(){
		// Opens the retire confirmation before closing this retry window, so one dialog is always
		// on screen during the switch.
		CreateForBattleRetireConfirm();
		ActionClose();
	}

	/// <summary>
	/// Mirrors CreateForBattleRetry for dungeons. OK returns to the dungeon lobby and NG asks for
	/// retire confirmation.
	/// </summary>
	public static GameObject CreateForDungeonRetry(){
		GameObject window = GameView.CreatePanel("Window/DungeonWarning",GameCore.instance.Main,220);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 220+1;
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionDungeonRetryNG;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionDungeonRetryOK;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	/// <summary>
	/// Lists reward display names, one per line. limit stays 5 only when the list has fewer than 5
	/// entries, so i never reaches it and every entry shows. Otherwise limit becomes 23. For
	/// example, 30 rewards print 23 names followed by an ellipsis line.
	/// </summary>
	public static GameObject CreateRewardList(string title,List<GameRewardModel> list){
		int depth = GameUIDefine.DepthWarningWindow;
		string path = "Window/WarningFit";
		int limit = 5;
		if(list.Count >= limit){
			limit = 23;
		}
		GameObject window = GameView.CreatePanel(path,GameCore.instance.Main,depth);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		string detail = string.Empty;
		int i=0;
		foreach(var obj in list){
			detail += obj.displayName+"\n";
			i++;
			// The check runs after the name is appended, so the ellipsis line follows the limit-th
			// name.
			if(i>=limit){
				detail += "  ……\n";
				break;
			}
		}
		// The suffix is appended after the list, so the text reads as the item list followed by
		// "obtained!".
		detail += "\nを獲得しました！";
		window.GetComponent<WarningAction>().UpdateUI(title,detail);
		// Centred alignment is set after UpdateUI so it applies to the detail text just written.
		window.GetComponent<WarningAction>().DetailLabel.alignment = NGUIText.Alignment.Center;
		window.GetComponent<WarningAction>().PlayWindow();
		// Both labels read Close. UpdateUI has already made OK close the window.
		window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		window.GetComponent<WarningAction>().UpdateLabelButtonOK("閉じる");
		return window;
	}

	/// <summary>
	/// i starts at 4, and listCount adds 4 to reserve room for the stone's own detail lines. Any
	/// non-empty list makes listCount at least 5, so limit becomes 23. For example, 25 rewards
	/// print 19 names (i runs from 5 to 23) and then the ellipsis. An empty list leaves limit 5,
	/// and the loop never runs.
	/// </summary>
	public static GameObject CreateStoneAndRewardList(string title,MasterStoneModel masterStone){
		var list = masterStone.GetRewardList(false);
		int depth = GameUIDefine.DepthWarningWindow;
		string path = "Window/WarningFit";
		int limit = 5;
		int listCount = list.Count+4;
		if(listCount >= limit){
			limit = 23;
		}
		GameObject window = GameView.CreatePanel(path,GameCore.instance.Main,depth);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		string detail = string.Empty;
		detail += masterStone.rewardDetailLabel;
		// The yellow purchase-bonus heading is added only when there is at least one reward to
		// list.
		if(list.Count > 0){
			detail += "\n[FFFF00]購入特典[-]\n";
		}
		int i=4;
		foreach(var obj in list){
			detail += obj.displayName+"\n";
			i++;
			if(i>=limit){
				detail += "  ……\n";
				break;
			}
		}
		detail += "\nを購入しました！";
		window.GetComponent<WarningAction>().UpdateUI(title,detail);
		window.GetComponent<WarningAction>().DetailLabel.alignment = NGUIText.Alignment.Center;
		window.GetComponent<WarningAction>().PlayWindow();
		window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		window.GetComponent<WarningAction>().UpdateLabelButtonOK("閉じる");
		// If a PointListAction instance is open, its info UI is refreshed so the display matches
		// after the purchase.
		if(PointListAction.instance != null){
			PointListAction.instance.UpdateInfoUI();
		}
		return window;
	}

	public void ActionDungeonRetryOK(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
		ActionClose();
	}

	public void ActionDungeonRetryNG(){
		CreateForDungeonRetireConfirm();
		ActionClose();
	}

	public static GameObject CreateForDungeonRetireConfirm(){
		// Depth 230 keeps this confirmation above the depth-220 retry window that opens it.
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		window.GetComponent<WarningAction>().SettingTitle("警告");
		window.GetComponent<WarningAction>().SettingDetail("本当にリタイアしますか？");
		// NG only closes this confirmation. The retry window was already closed by
		// ActionDungeonRetryNG, so nothing reopens it.
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionDungeonRetireOK;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionDungeonRetireOK(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
		ActionClose();
	}

	/// <summary>
	/// Builds a list of skill names from the ids in GameValue.selectList, one line each. Ids with
	/// no matching MasterSkillModel are skipped, and an empty selection leaves the list blank. The
	/// selection must be filled before this is called.
	/// </summary>
	public static GameObject CreateForSkillExtendConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		string skillName = string.Empty;
		for (int i = 0; i < GameValue.selectList.Count; i++) {
			MasterSkillModel masterSkill = MasterSkillModel.Find(
				   delegate(MasterSkillModel x)
				   {
					   return x.id == GameValue.selectList[i];
				   });
			if (masterSkill != null) {
				skillName += masterSkill.name + "\n";
			}
		}
		window.GetComponent<WarningAction>().SettingTitle("スキル継承確認");
		window.GetComponent<WarningAction>().SettingDetail("スキル継承を実行します\nよろしいでしょうか？\n\n[FFFF00]設定しているスキル[-]\n"+skillName);
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendSkill;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}
	
	/// <summary>
	/// Same skill-name listing as the skill-extend confirmation, but OK runs the evolution instead.
	/// </summary>
	public static GameObject CreateForEvolExtendConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		string skillName = string.Empty;
		for (int i = 0; i < GameValue.selectList.Count; i++) {
			MasterSkillModel masterSkill = MasterSkillModel.Find(
				delegate(MasterSkillModel x)
				{
					return x.id == GameValue.selectList[i];
				});
			if (masterSkill != null) {
				skillName += masterSkill.name + "\n";
			}
		}
		window.GetComponent<WarningAction>().SettingTitle("進化確認");
		window.GetComponent<WarningAction>().SettingDetail("進化を実行します\nよろしいでしょうか？\n\n[FFFF00]設定しているスキル[-]\n"+skillName);
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionEvolution;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionExtendSkill(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().ExecuteExtend());
		ActionClose();
	}

	public void ActionEvolution(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
		ActionClose();
	}

	/// <summary>
	/// Sound effect 6 plays as soon as the completion window is built.
	/// </summary>
	public static GameObject CreateForSkillExtendComplete(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		SoundManager.Instance.PlaySE(6);//スキル継承
		window.GetComponent<WarningAction>().SettingTitle("スキル継承完了");
		window.GetComponent<WarningAction>().SettingDetail("スキル継承が完了しました！");
		// Only callbackOK is assigned. If callbackNG is null, the window shows a single centred OK
		// button.
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBackUnitTop;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public static GameObject CreateForEvolutionComplete(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		window.GetComponent<WarningAction>().SettingTitle("進化完了");
		window.GetComponent<WarningAction>().SettingDetail("進化が完了しました！");
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBackUnitTop;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionBackUnitTop(){
		// The selection list is replaced with a new empty list before going back to the unit top
		// screen. This stops later confirm windows from listing a stale selection.
		GameValue.selectList = new List<int>();
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
		ActionClose();
	}

	public static GameObject CreateForEvolutionConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		window.GetComponent<WarningAction>().SettingTitle("進化確認");
		window.GetComponent<WarningAction>().SettingDetail("進化を実行します\nよろしいでしょうか？");
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionEvolutionConfirm;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionEvolutionConfirm(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
		ActionClose();
	}

	/// <summary>
	/// Shared retire confirmation for battle modes. It is opened by ActionBattleRetryNG and stacks
	/// at depth 230.
	/// </summary>
	public static GameObject CreateForBattleRetireConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		window.GetComponent<WarningAction>().SettingTitle("警告");
		window.GetComponent<WarningAction>().SettingDetail("本当にリタイアしますか？");
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBattleRetireOK;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionBattleRetireOK(){
		// The checks run in order: challenge, then coop, then rank/rank-up, and everything else
		// ends as a dungeon. A challenge battle is matched here before the rank flags are looked
		// at.
		if(UserModel.myUser.isChallengeBattle){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().End());
		}else if(UserModel.myUser.isCoop){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().End());
		}else if(UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(-1));
		}else{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
		}
		ActionClose();
	}

	/// <summary>
	/// Cost comes from the CONSUME_RECOVER_AP master value and is compared with gameCoin. If the
	/// user cannot afford it, callbackOK is left unassigned, a red shortage line is added, and NG
	/// is relabelled Close. When callbackOK is null, UpdateConfirmButton then hides ButtonOK and
	/// centres ButtonNG.
	/// </summary>
	public static GameObject CreateForRecoverAp(){
		GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		int consume = MasterDefineModel.GetValueToInt("CONSUME_RECOVER_AP");
		string detail = "APを全回復させます\nよろしいでしょうか？\n\n消費魔王石:[FFFF00]"+consume+"[-]個";
		if(consume <= UserModel.myUser.gameCoin){
			window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionRecoverAp;
		}else{
			detail += "\n[FF0000]魔王石が足りません！[-]";
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		}
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		// Title and detail are set after the affordability branch so the detail includes the
		// shortage line when it applies.
		window.GetComponent<WarningAction>().SettingTitle("AP回復確認");
		window.GetComponent<WarningAction>().SettingDetail(detail);
		// The two balance labels show gameFreeCoin and gamePayCoin separately, while affordability
		// was checked against gameCoin.
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin+"個";
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin+"個";
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionRecoverAp(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteApCharge());
		ActionClose();
	}

	/// <summary>
	/// Same pattern as the AP recovery window, using the CONSUME_RECOVER_BP cost and
	/// ActionRecoverBp.
	/// </summary>
	public static GameObject CreateForRecoverBp(){
		GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		int consume = MasterDefineModel.GetValueToInt("CONSUME_RECOVER_BP");
		string detail = "バトルポイントを全回復させます\nよろしいでしょうか？\n\n消費魔王石:[FFFF00]"+consume+"[-]個";
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		if(consume <= UserModel.myUser.gameCoin){
			window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionRecoverBp;
		}else{
			detail += "\n[FF0000]魔王石が足りません！[-]";
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		}
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().SettingTitle("バトルポイント回復確認");
		window.GetComponent<WarningAction>().SettingDetail(detail);
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin+"個";
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin+"個";
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionRecoverBp(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteBpCharge());
		ActionClose();
	}

	/// <summary>
	/// The detail shows the slot step per extension and the current/max extension count from master
	/// values. For example, a step of 5 with 2 of 10 extensions done reads "5 slots ... (2/10)". OK
	/// is bound only when gameCoin covers the CONSUME_EXTEND_UNIT cost.
	/// </summary>
	public static GameObject CreateForExtendUnit(){
		GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		int consume = MasterDefineModel.GetValueToInt("CONSUME_EXTEND_UNIT");
		window.GetComponent<WarningAction>().SettingTitle("ユニット枠拡張確認");
		string detail = "ユニット枠拡張をします\n";
		detail += "1回あたり[b][FFFF00]"+MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_STEP")+ "[-][/b]枠拡張 ";
		detail += "("+UserModel.myUser.nowExtendUnitCount+"/"+MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_MAX")+")\n\n";
		detail += "消費魔王石:[FFFF00]"+consume+"[-]個";
		if(consume <= UserModel.myUser.gameCoin){
			window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendForUnit;
		}else{
			detail += "\n[FF0000]魔王石が足りません！[-]";
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		}
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().SettingDetail(detail);
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin+"個";
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin+"個";
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionExtendForUnit(){
		// Each extend window passes its own argument to PointController.ExecuteExtend: 1 here, 2
		// for items, 3 for friends.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteExtend(1));
		ActionClose();
	}
	/// <summary>
	/// Same layout as the unit-extend window, driven by the ITEM master keys.
	/// </summary>
	public static GameObject CreateForExtendItem(){
		GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		int consume = MasterDefineModel.GetValueToInt("CONSUME_EXTEND_ITEM");
		window.GetComponent<WarningAction>().SettingTitle("道具枠拡張確認");
		string detail = "道具枠拡張をします\n";
		detail += "1回あたり[b][FFFF00]"+MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_STEP")+ "[-][/b]枠拡張 ";
		detail += "("+UserModel.myUser.nowExtendItemCount+"/"+MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_MAX")+")\n\n";
		detail += "消費魔金貨:[FFFF00]"+consume+"[-]個";
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		if(consume <= UserModel.myUser.gameCoin){
			window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendForItem;
		}else{
			detail += "\n[FF0000]魔金貨が足りません！[-]";
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		}
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().SettingDetail(detail);
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin+"個";
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin+"個";
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionExtendForItem(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteExtend(2));
		ActionClose();
	}

	/// <summary>
	/// Same layout as the unit-extend window, driven by the FRIEND master keys.
	/// </summary>
	public static GameObject CreateForExtendFriend(){
		GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		int consume = MasterDefineModel.GetValueToInt("CONSUME_EXTEND_FRIEND");
		window.GetComponent<WarningAction>().SettingTitle("フレンド枠拡張確認");
		string detail = "フレンド枠拡張をします\n";
		detail += "1回あたり[b][FFFF00]"+MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_STEP")+ "[-][/b]枠拡張 ";
		detail += "("+UserModel.myUser.nowExtendFriendCount+"/"+MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_MAX")+")\n\n";
		detail += "消費魔金貨:[FFFF00]"+consume+"[-]個";
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		if(consume <= UserModel.myUser.gameCoin){
			window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionExtendForFriend;
		}else{
			detail += "\n[FF0000]魔金貨が足りません！[-]";
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		}
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().SettingDetail(detail);
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin+"個";
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin+"個";
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionExtendForFriend(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PointController>().ExecuteExtend(3));
		ActionClose();
	}

	/// <summary>
	/// OK revives only when gameCoin covers CONSUME_REVIVE_BATTLE. Otherwise OK stays unassigned
	/// and NG is labelled Close.
	/// </summary>
	public static GameObject CreateForBattleRevive(){
		GameObject window = GameView.CreatePanel("Window/ConsumeStoneWarning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		window.GetComponent<WarningAction>().SettingTitle("パーティが全滅しました");
		int consume = MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE");
		string detail = "全回復して復活することができます\n復活しますか？\n\n";
		detail += "消費魔金貨:[FFFF00]"+consume+"[-]個";
		if(consume <= UserModel.myUser.gameCoin){
			window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionBattleRevive;
		}else{
			detail += "\n[FF0000]魔金貨が足りません！[-]";
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
		}
		window.GetComponent<WarningAction>().SettingDetail(detail);
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin+"個";
		CustomGameObject.FindChild(window.GetComponent<WarningAction>().Window,"Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin+"個";
		// callbackNG is assigned after the affordability branch and before UpdateConfirmButton.
		// Whether or not the user can pay, NG is therefore bound to ActionBattleReviveNG, which
		// calls BattleController.Result(2).
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionBattleReviveNG;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionBattleRevive(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmReserveRevive());
		ActionClose();
	}

	public void ActionBattleReviveNG(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(2));
		ActionClose();
	}

	/// <summary>
	/// The caller chooses the depth, so this window can stack above whatever screen asks for it.
	/// </summary>
	public static GameObject CreateForRename(int depth){
		GameObject window = GameView.CreatePanel("Window/Warning" ,GameCore.instance.Main,depth);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = depth+1;
		window.GetComponent<WarningAction>().SettingTitle("名前変更確認");
		window.GetComponent<WarningAction>().SettingDetail("名前を変更します\nよろしいでしょうか？");
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionUserRename;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionUserRename(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().ExecuteRename());
		ActionClose();
	}
	
	/// <summary>
	/// Fixed depth 1350 (MainPanel 1351). Each closure looks up the component again on window, runs
	/// the caller's callback, then closes. Both callbacks are invoked without a null check.
	/// </summary>
	public static GameObject CreateForConfirm(string title,string detail,GameCore.Callback yesCallback,GameCore.Callback noCallback){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,1350);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 1350+1;
		window.GetComponent<WarningAction>().SettingTitle(title);
		window.GetComponent<WarningAction>().SettingDetail(detail);
		window.GetComponent<WarningAction>().callbackNG = () => {
			noCallback();
			window.GetComponent<WarningAction>().ActionClose();
		};
		window.GetComponent<WarningAction>().callbackOK = () => {
			yesCallback();
			window.GetComponent<WarningAction>().ActionClose();
		};
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	/// <summary>
	/// Depth 350 places these mail confirmations above the 230-depth windows.
	/// </summary>
	public static GameObject CreateForMailDeleteConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,350);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 350+1;
		window.GetComponent<WarningAction>().SettingTitle("プレゼント削除");
		window.GetComponent<WarningAction>().SettingDetail("プレゼントを削除します\nよろしいでしょうか？");
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionMailDelete;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public static GameObject CreateForMailMultiDeleteConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,350);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 350+1;
		window.GetComponent<WarningAction>().SettingTitle("プレゼント一括削除");
		window.GetComponent<WarningAction>().SettingDetail("プレゼント受け取り済を全て削除します\nよろしいでしょうか？");
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionMailMultiDelete;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionMailDelete(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().Delete());
		ActionClose();
	}

	public void ActionMailMultiDelete(){
		// MultiDelete is called with true. Single deletion goes through Delete with no arguments.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MailController>().MultiDelete(true));
		ActionClose();
	}

	/// <summary>
	/// Lists the names of the selected skills, using the same GameValue.selectList lookup as the
	/// skill-extend window, under a line noting that crystallised units disappear.
	/// </summary>
	public static GameObject CreateForCrystalConfirm(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		string skillName = string.Empty;
		for (int i = 0; i < GameValue.selectList.Count; i++) {
			MasterSkillModel masterSkill = MasterSkillModel.Find(
				delegate(MasterSkillModel x)
				{
					return x.id == GameValue.selectList[i];
				});
			if (masterSkill != null) {
				skillName += masterSkill.name + "\n";
			}
		}
		window.GetComponent<WarningAction>().SettingTitle("クリスタル化確認");
		window.GetComponent<WarningAction>().SettingDetail("クリスタル化を実行します\nよろしいでしょうか？\n\n[FFFFFF]クリスタル化したユニットはなくなります！！[-]\n"+skillName);
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionCrystal;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public static GameObject CreateForTitleBack(){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,230);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 230+1;
		window.GetComponent<WarningAction>().SettingTitle("確認");
		window.GetComponent<WarningAction>().SettingDetail("タイトルへ戻ります\n\nよろしいでしょうか？");
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionTitleBack;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	public void ActionCrystal(){
		// CrystalController.Execute is passed null.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Execute(null));
		ActionClose();
	}

	public void ActionTitleBack(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		ActionClose();
	}

	/// <summary>
	/// Depth 5500 places this confirmation above most other windows. The detail text depends on
	/// whether the item holder is in a party.
	/// </summary>
	public static GameObject CreateForEquipChangeConfirm(ItemEquipAction act){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,5500);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = 5500+1;
		window.GetComponent<WarningAction>().SettingTitle("装備変更確認");
		if(act.isInPartyEquipItemUnit){
			window.GetComponent<WarningAction>().SettingDetail("パーティにセットされているキャラが装備しています\n\n装備変更しますか？");
		}else{
			window.GetComponent<WarningAction>().SettingDetail("他のキャラが装備しています\n\n装備変更しますか？");
		}
		window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		// callbackOK is built up with +=: the equip change in the caller's ItemEquipAction runs
		// first, then this window closes. Assigning with = here would discard the equip action.
		window.GetComponent<WarningAction>().callbackOK = act.EquipChangeExecute;
		window.GetComponent<WarningAction>().callbackOK += window.GetComponent<WarningAction>().ActionClose;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		return window;
	}

	/// <summary>
	/// type 0 makes NG a "later" button that runs ActionStoreReviewAfter. Any other type makes NG a
	/// plain Close. OK always goes to the review.
	/// </summary>
	public static GameObject CreateForStoreReview(int type = 0){
		GameObject window = GameView.CreatePanel("Window/Warning",GameCore.instance.Main,GameUIDefine.DepthWarningWindow);
		window.AddComponent<WarningAction>();
		window.GetComponent<WarningAction>().MainPanel.GetComponent<UIPanel>().depth = GameUIDefine.DepthWarningWindow+1;
		window.GetComponent<WarningAction>().SettingTitle("ありがとうございます！");
		if(type == 0){
			window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionStoreReviewAfter;
		}else{	
			window.GetComponent<WarningAction>().callbackNG = window.GetComponent<WarningAction>().ActionClose;
		}
		window.GetComponent<WarningAction>().callbackOK = window.GetComponent<WarningAction>().ActionStoreReview;
		window.GetComponent<WarningAction>().UpdateConfirmButton();
		window.GetComponent<WarningAction>().PlayWindow();
		// The detail text and button labels are set after PlayWindow. They replace whatever the
		// prefab shows, so the order does not change the result.
		if(type == 0){
			window.GetComponent<WarningAction>().SettingDetail(StoreReviewModel.GetDetail0());
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("後で");
			window.GetComponent<WarningAction>().UpdateLabelButtonOK("レビューへ");
		}else{
			window.GetComponent<WarningAction>().SettingDetail(StoreReviewModel.GetDetail1());
			window.GetComponent<WarningAction>().UpdateLabelButtonNG("閉じる");
			window.GetComponent<WarningAction>().UpdateLabelButtonOK("レビューへ");
		}
		return window;
	}

	/// <summary>
	/// OK reports StoreReviewReward(1) and the "later" button reports StoreReviewReward(2).
	/// </summary>
	public void ActionStoreReview(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().StoreReviewReward(1));
		ActionClose();
	}

	public void ActionStoreReviewAfter(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().StoreReviewReward(2));
		ActionClose();
	}

	/// <summary>
	/// Uses rewardDetail when it is non-empty. Otherwise the detail is built from
	/// rewardDetailLabel, the yellow bonus heading and one line per reward (only when the list is
	/// non-empty), plus a closing question. No reward-count limit applies here.
	/// </summary>
	public static GameObject CreateForPayConfirm(MasterStoneModel masterStone){
		GameObject window = GameView.CreatePanel("Window/WarningFit" ,GameCore.instance.Main,GameUIDefine.DepthWarningWindow);
		WarningAction act = window.AddComponentSafe<WarningAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = GameUIDefine.DepthWarningWindow+1;
		act.SettingTitle("購入 確認");
		string detail = masterStone.rewardDetail;
		if(detail == string.Empty){
			detail += masterStone.rewardDetailLabel;
			var rewardList = masterStone.GetRewardList(false);
			if(!CustomList.IsEmpty(rewardList)){
				detail += "\n\n[FFFF00]購入特典[-]\n";
				foreach(var obj in rewardList){
					detail += obj.displayName+"\n";
				}
			}
			detail += "\n\n購入しますか？";
		}
		act.SettingDetail(detail);
		act.UpdateLabelButtonNG("閉じる");
		act.UpdateLabelButtonOK("購入する");
		act.callbackNG = act.ActionClose;
		// Buttons are bound directly rather than through UpdateConfirmButton. This lets OK pass
		// masterStone.id to ActionPay, and both buttons stay visible.
		GameView.UpdateButtonAction(CustomGameObject.FindChild(
			act.Buttons,"ButtonNG"),act.callbackNG,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(
			act.Buttons,"ButtonOK"),act.ActionPay,masterStone.id,1);
		act.DetailLabel.alignment = NGUIText.Alignment.Center;
		act.PlayWindow();
		return window;
	}

	/// <summary>
	/// id arrives as object from the button binding and is cast back to int. GameDefine.is_develop
	/// chooses CoinController.ExecuteForDebug over Execute.
	/// </summary>
	public void ActionPay(object id){
		if(GameDefine.is_develop){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecuteForDebug((int)id));
		}else{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().Execute((int)id));
		}
		ActionClose();
	}

	/// <summary>
	/// Sets the text, replaces any existing callbackOK with ActionClose, and rebinds the buttons.
	/// Any OK callback assigned before this call is lost, so callers that set callbacks afterwards
	/// must call UpdateConfirmButton again.
	/// </summary>
	public void UpdateUI(string title,string detail){
		SettingTitle(title);
		SettingDetail(detail);
		callbackOK = ActionClose;
		UpdateConfirmButton();
	}

	public void UpdateItemBuyComplete(){
		UpdateUI("完了","購入が完了しました！");
	}

	public void UpdateNonSelectForUnit(){
		UpdateUI("警告","ユニットが選択されていません！");
	}

	public void UpdateSellComplete(){
		UpdateUI("完了","売却が完了しました！");
	}

	public void UpdateNonParty(){
		UpdateUI("警告","パーティにユニットがいません！");
	}

	/// <summary>
	/// Like UpdateUI with fixed text, except OK runs ActionTestFusionComplete, which only closes.
	/// </summary>
	public void UpdateTestFusion(){
		SettingTitle("テスト用");
		SettingDetail("融合が完了しました！");
		callbackOK = ActionTestFusionComplete;
		UpdateConfirmButton();
	}
	
	public void ActionTestFusionComplete(){
		ActionClose();
	}

	/// <summary>
	/// Looks up the selected gacha by GameValue.selectInfoGachaId. The title comes from its own
	/// infoGachaUi, else its parent's infoGachaUi, else its name.
	/// </summary>
	public void UpdateGachaSingle(){
		InfoGachaModel infoGacha = InfoGachaModel.Find(
			delegate(InfoGachaModel x)
			{
				return x.id == GameValue.selectInfoGachaId;
			});
		if(infoGacha.infoGachaUi != null){
			SettingTitle(infoGacha.infoGachaUi.title);
		}else if(infoGacha.parentInfoGacha != null){
			SettingTitle(infoGacha.parentInfoGacha.infoGachaUi.title);
		}else{
			SettingTitle(infoGacha.name);
		}
		SettingDetail(infoGacha.warningSingleDetail);
		callbackNG = ActionClose;
		// OK is bound to a single draw only when isDrawForCount and checkConsume both hold, with
		// the labels set to Spin and Close. Otherwise callbackOK is not assigned here, and only NG
		// is relabelled Close.
		if(infoGacha.isDrawForCount && infoGacha.checkConsume){
			callbackOK = ActionGachaSingle;
			CustomGameObject.FindChild(Buttons,"ButtonOK/Label").GetComponent<UILabel>().text = "回す";
			CustomGameObject.FindChild(Buttons,"ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}else{
			CustomGameObject.FindChild(Buttons,"ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}
		UpdateConfirmButton();
	}
	public void UpdateGachaMulti(){
		InfoGachaModel infoGacha = InfoGachaModel.Find(
			delegate(InfoGachaModel x)
			{
				return x.id == GameValue.selectInfoGachaId;
			});
		// Unlike the single draw, the title is taken straight from infoGachaUi with no parent or
		// name fallback.
		SettingTitle(infoGacha.infoGachaUi.title);
		SettingDetail(infoGacha.warningMultiDetail);
		callbackNG = ActionClose;
		// Multi draws depend on isDrawForMultiCount and checkMultiConsume instead of the
		// single-draw flags.
		if(infoGacha.isDrawForMultiCount && infoGacha.checkMultiConsume){
			callbackOK = ActionGachaMulti;
			CustomGameObject.FindChild(Buttons,"ButtonOK/Label").GetComponent<UILabel>().text = "回す";
			CustomGameObject.FindChild(Buttons,"ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}else{
			CustomGameObject.FindChild(Buttons,"ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
		}
		UpdateConfirmButton();
	}

	/// <summary>
	/// OK is checked first. With no OK callback, ButtonOK is hidden and ButtonNG moves to x=0. With
	/// an OK callback but no NG callback, ButtonNG is hidden and ButtonOK is centred. When both are
	/// null, only ButtonOK is hidden. Both buttons are rebound either way.
	/// </summary>
	public void UpdateConfirmButton(){
		if(callbackOK == null){
			CustomGameObject.FindChild(Buttons,"ButtonOK").SetActive(false);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons,"ButtonNG"),0f);
		}else if(callbackNG == null){
			CustomGameObject.FindChild(Buttons,"ButtonNG").SetActive(false);
			CustomGameObject.SetPositionX(CustomGameObject.FindChild(Buttons,"ButtonOK"),0f);
		}
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonOK"),callbackOK,1);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons,"ButtonNG"),callbackNG,1);
	}

	public void ActionGachaSingle(){
		// The gacha is looked up again by the current selectInfoGachaId rather than kept from
		// UpdateGachaSingle, so the draw uses whatever id is selected when OK is clicked.
		InfoGachaModel infoGacha = InfoGachaModel.Find(
			delegate(InfoGachaModel x)
			{
				return x.id == GameValue.selectInfoGachaId;
			});
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>()
			.Execute(1,(infoGacha.type == 5?true:false)));
		ActionClose();
	}
	public void ActionGachaMulti(){
		// Multi draw always requests 10 with false as the second argument, whatever the gacha
		// type.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().Execute(10,false));
		ActionClose();
	}
}
