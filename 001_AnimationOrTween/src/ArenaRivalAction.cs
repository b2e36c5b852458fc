/*
 * Builds the rank battle opponent list. UpdateUI sets the background and creates one button for
 * each entry in GameValue.Rivals. Each button can drag the shared scroll view, and the grid then
 * lays the buttons out. The header shows five battle point lamps, and back navigation goes to the
 * Arena controller's RankSelect method.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ランクバトル(敵選択)画面
/// </summary>
public class ArenaRivalAction : CommonUIAction {
#region プロパティ
	
#endregion
	
#region メソッド

	public static GameObject Create (GameObject parent, int depth) {
		GameObject obj = GameView.CreateUIPanel<ArenaRivalAction> ("Arena/ArenaList", parent, -1);
		obj.GetComponent<ArenaRivalAction>().Init();
		obj.GetComponent<ArenaRivalAction>().UpdateUI();
		return obj;
	}
	
	protected override GameObject Header { get { return CustomGameObject.FindChild(TopAnchor,"TopPanel/Header"); } }
	protected override GameObject Footer{ get { return CustomGameObject.FindChild(BottomAnchor, "BottomPanel/Footer"); } }

	public override void UpdateHeader(){
		// Lamp k (1 to 5) is on when arenaNowBp exceeds k-1. For example, with 3 points Bp1 to Bp3
		// are on and Bp4 and Bp5 are off; with 0 or less, all five are off.
		CustomGameObject.FindChild(Header, "BpBase/Bp1").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 0 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp2").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 1 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp3").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 2 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp4").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 3 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp5").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 4 ? "header_bp_off" : "header_bp_on";
		
		UpdateBackButton("Arena","RankSelect");
		
	}
	// 初期化
	public void Init()
	{
	}
	
	// UI更新
	public void UpdateUI(){
		UpdateBg();
		UpdateRival();
		UpdateListUI();
	}
	
	private void UpdateRival()
	{
	}
	
	private void UpdateListUI()
	{
		List<object> list = GameValue.Rivals.GetList();
		for (int i = 0; i < list.Count; i++)
		{
			// Buttons are named List0, List1 and so on, after their index in the rival list.
			GameObject act = RivalButtonAction.Generate (Objects, list[i], i);
			act.name = "List" + i;
			// The UIDragScrollView on each button passes drags to the list's scroll view, so the
			// list scrolls even while a button is being touched.
			act.AddComponent<UIDragScrollView>();
			act.GetComponent<UIDragScrollView>().scrollView = this.scrollView;
		}
		UIGrid grid = CustomGameObject.FindChild (ScrollPanel,"Objects").GetComponent<UIGrid> ();
		// Repositioning runs after every button exists, so the grid arranges all of them at once.
		// It is skipped if the Objects child has no UIGrid.
		if (grid != null) {
			grid.Reposition ();
		}
	}


	// 背景更新
	private void UpdateBg(){
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas ("bg_30",false).GetComponent<UIAtlas>();
		CustomGameObject.FindChild(gameObject, "Bg").GetComponent<UISprite>().spriteName="main";
	}

	// タイトル名
	public override string GetTitleName () {
		return "ランクバトル";
	}
	
	//戻るコントローラ用メソッド
	public override string GetBackContollerName(){
		return "Arena";
	}
	public override string GetBackMethodName(){
		return "RankSelect";
	}
#endregion
}
