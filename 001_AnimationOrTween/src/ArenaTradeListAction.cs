/*
 * Shows the medal exchange list. UpdateList lays out one ArenaButtonMedalAction for each open
 * trade inside Objects. It reuses existing Show0, Show1 and later children and generates any that
 * are missing, then moves the EndPos marker below the last item to set how far the list scrolls.
 * Init hides the bottom panel, the header shows the medal count, and back navigation returns to
 * Arena's Top.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 闘技場，メダル交換所の下画面
/// </summary>
public class ArenaTradeListAction : CommonUIAction {
	
#region プロパティ
	private GameObject BottomPanel {get{ return CustomGameObject.FindChild(BottomAnchor, "BottomPanel"); }}

	private GameObject Window {get { return CustomGameObject.FindChild (this.BottomPanel, "Window"); } }
	private GameObject Buttons {get { return CustomGameObject.FindChild (this.Window, "Buttons"); } }


	/// <summary>
	/// Calls MasterArenaTradeMedalModel.Open on every access, so UpdateList asks for it again each
	/// time it reads the count or an element.
	/// </summary>
	private List<MasterArenaTradeMedalModel> trades { get { return MasterArenaTradeMedalModel.Open (); } }
	
#endregion
	public static GameObject Create (GameObject parent, int depth) {
		GameObject obj = GameView.CreateUIPanel<ArenaTradeListAction> ("Arena/ArenaMedal", parent, -1);
		obj.GetComponent<ArenaTradeListAction>().Init();
		obj.GetComponent<ArenaTradeListAction>().UpdateUI();
		return obj;
	}
#region メソッド
	public void Init () {
		BottomPanel.SetActive (false);
	}

	private void SetDepth ()
	{
		this.MainPanel.GetComponent<UIPanel> ().depth = base.gameObject.GetComponent<UIPanel> ().depth + 2;
		ScrollPanel.GetComponent<UIPanel> ().depth = base.gameObject.GetComponent<UIPanel> ().depth + 1;
		this.BottomPanel.GetComponent<UIPanel> ().depth = base.gameObject.GetComponent<UIPanel> ().depth + 3;
	}

	public void UpdateUI () {
		UpdateList ();
		UpdateMainBg ();
	}

	public override void UpdateMainBg ()
	{
		CustomGameObject.FindChild (gameObject, "Bg").GetComponent<UISprite> ().atlas = GameCore.instance.CreateAtlas ("bg_30", false).GetComponent<UIAtlas> ();
		CustomGameObject.FindChild (gameObject, "Bg").GetComponent<UISprite> ().spriteName = "main";
	}

	public override void UpdateHeader ()
	{
		// メダルの更新
		CustomGameObject.FindChild (Header, "Medal/Num").GetComponent<UILabel> ().text = UserModel.myUser.arenaMedal + string.Empty;
	}

	private void UpdateList () {
		GameObject last = null;
		for (int i = 0; i < trades.Count; i++)
		{
			GameObject act = CustomGameObject.FindChild(Objects, "Show" + i);
			// A missing slot is generated. If generation fails, that trade is skipped and last
			// still points to the previous item.
			if(act == null){
				act = ArenaButtonMedalAction.Generate(Objects, trades[i]);
				if(act == null)
					continue;
				act.name = "Show" + i;
			}else{
				// A reused slot is reactivated and refreshed with the trade at the same index.
				act.SetActive(true);
				act.GetComponent<ArenaButtonMedalAction>().Setting(trades[i]);
				act.GetComponent<ArenaButtonMedalAction>().UpdateUI();
			}
			
			// Stacks the items downward from 466. Each item's y is the previous item's y minus the
			// margin, half the previous height and half its own height. For example, heights of
			// 200 and a margin of 10 give 356 for the first item and 146 for the second.
			CustomGameObject.SetPositionY(act, (last != null ? CustomGameObject.LocalPosition(last).y : 466f) - act.GetComponent<ArenaButtonMedalAction>().margin - (last != null ? last.GetComponent<ArenaButtonMedalAction>().height/2 : 0) - act.GetComponent<ArenaButtonMedalAction>().height/2);
			last = act;
		
			// EndPos sits below the current item by half its height, the margin, a further 100,
			// and the difference between the base and game heights. It is set on every pass, so it
			// ends up below the last placed item.
			CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), CustomGameObject.LocalPosition(act).y 
				- act.GetComponent<ArenaButtonMedalAction>().height/2 - act.GetComponent<ArenaButtonMedalAction>().margin 
				-100f - (GameValue.baseHeight - GameValue.gameHeight));
		}
	}

	/// <summary>
	/// タイトル名
	/// </summary>
	/// <returns></returns>
	public override string GetTitleName () {
		return "メダル交換所";
	}
	
	/// <summary>
	/// コントローラ名
	/// </summary>
	/// <returns></returns>
	public override string GetBackContollerName () {
		return "Arena";
	}
	
	/// <summary>
	/// メソッド名
	/// </summary>
	/// <returns></returns>
	public override string GetBackMethodName () {
		return "Top";
	}
#endregion
}
