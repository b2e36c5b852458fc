/*
 * Shows the notices gathered at login one page at a time, in this order: friend points earned,
 * pending friend requests, rank points lost at season end, and season rank rewards. Init adds one
 * entry to each of five parallel lists for every notice that applies, so one index selects a whole
 * page. It then resets the GameLogin values it read. If no notice applies, Create destroys the
 * window at once and returns null. UpdateUI draws the page at index, and ActionNG steps to the
 * next page; after the last page it opens the information web view and closes.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ログイン情報ダイアログのアクション
/// </summary>
public class LoginInfoWindowAction : CommonWindowAction {
	
	
	/// <summary>
	/// 今回表示するインデックス
	/// </summary>
	protected int index;
	
	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth) {

		GameObject obj = GameView.CreatePanel("Window/FriendPointWindow", parent, depth);
		obj.AddComponent<LoginInfoWindowAction>();

		UIPanel panel = obj.GetComponent<LoginInfoWindowAction>().MainPanel.GetComponent<UIPanel>();

		// The inner main panel is set one depth above the outer panel.
		panel.depth = depth + 1;

		LoginInfoWindowAction comp = obj.GetComponent<LoginInfoWindowAction>();
		comp.Init();

		// ウィンドウが表示されない
		if (comp.isWindow == false) {
			// DestroyImmediate removes the empty window before the caller receives null.
			DestroyImmediate(obj);
			return null;
		}

		comp.UpdateUI();
		comp.PlayWindow();

		return obj;
	}

	/// <summary>
	/// 詳細リスト
	/// </summary>
	protected List<string> details = new List<string>();
	/// <summary>
	/// details2, textList, iconList and titles always have the same length as details, one entry
	/// per page.
	/// </summary>
	protected List<string> details2 = new List<string>();
	
	protected List<string> textList = new List<string>();

	protected List<bool> iconList = new List<bool>();
	
	protected List<string> titles = new List<string>();
	
	public bool isWindow {
		// The window has something to show only when Init added at least one page.
		get { return details.Count > 0;}
	}
	
	
	/// <summary>
	/// 詳細
	/// </summary>
	private UITextList TextList {
		get {return CustomGameObject.FindComponent<UITextList>(Window, "TextList");}
	}

	
	/// <summary>
	/// タイトル
	/// </summary>
	protected override string title
	{
		get {return "ログイン情報";}
	}

	/// <summary>
	/// 詳細
	/// </summary>
	protected override string detail
	{
		get {return string.Empty;}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init() {
	    base.Init();

		// The pending-request list is checked for null and for zero entries before it is used to
		// add the request page.
		bool isRequestMail = UserMailModel.GetRequest() != null && UserMailModel.GetRequest().Count > 0;

		// フレンドポイント追加
		if (GameLogin.addFrindPoint > 0) {
			// Each of these blocks adds exactly one entry to all five lists. A page without an
			// icon or secondary text gets false or an empty string to keep the indexes aligned.
			string detail = "[FFFF00]" + GameLogin.friendCount +"人" + "[-]" + "のユーザーの\n助っ人になりました！\n";

			details.Add(detail);

			string detail2 = "フレンドポイントを\n";

			detail2 += "[FFFF00]" + GameLogin.addFrindPoint+"ポイント" + "[-]" + "獲得しました！";
			if ( UserModel.myUser.isMaxFriendPoint ) {
				detail2 += "※フレンドポイントが最大に達しました";
			}
			
			details2.Add(detail2);

			iconList.Add(true);

			textList.Add(string.Empty);

			titles.Add("フレンドポイント獲得");
		}
		
		// フレンド追加
		if ( isRequestMail ) {
			string detail = "\n" + "フレンド申請が\n";

			detail += "\n";

			detail += "[FFFF00]"+UserMailModel.GetRequest().Count+"件"+"[-]" + "\n";
			detail += "\n";
			detail += "あります";
			

			details.Add(detail);

			details2.Add(string.Empty);

			iconList.Add(false);
			textList.Add(string.Empty);

			titles.Add("フレンド申請");
		}
		
		// ランクバトル ランクポイント詳細
		if ( GameLogin.rankPoint != 0 ) {
			string detail = "闘技場の昨シーズンが終了し\n";

			// A minus sign is placed before the stored value. For example, a rankPoint of 50 shows
			// as "-50".
			detail += "ランクポイントが "+"[FF0000]"+"-"+GameLogin.rankPoint+"[-]"+" 下がりました。\n";

			detail += "\n現在のランクポイント "+ "[FFFF00]"+UserModel.myUser.arenaNowPoint+"[-]";

			textList.Add(string.Empty);

			details.Add(detail);
			details2.Add(string.Empty);

			iconList.Add(false);

			titles.Add("ランクバトル");
		}
		
		// ランクバトル定期報酬
		if ( GameLogin.rewardRank != -1 ) {
			// The reward page is added only when a master rank matches rewardRank; otherwise
			// nothing is added for it.
			var masterRank = MasterArenaBattleRankModel.Find(x => {
				return x.rank == GameLogin.rewardRank;
			});

			if ( masterRank != null ) {
				string detail = "闘技場の昨シーズン終了時に\n";

				detail += "達成した報酬です。\n\n";

				List<GameRewardModel> rewards = masterRank.GetRewardList(false);
				foreach ( GameRewardModel reward in rewards ) {
					detail += reward.displayName + "\n";
				}

				detail += "\nを受け取りました。";

				textList.Add(string.Empty);
				details.Add(detail);
				details2.Add(string.Empty);

				iconList.Add(false);

				titles.Add("ランクバトルの定期報酬");
			}
		}

		// These are reset to their "nothing to report" values so the same notices are not built
		// again the next time the window is created.
		GameLogin.reward = null;
		GameLogin.addFrindPoint = 0;

		GameLogin.rewardRank = -1;
	 	GameLogin.rankPoint = 0;

		// 一つずつ表示していく
	    SingleMode();
	}
	
	/// <summary>
	/// UI更新
	/// </summary>
	public void UpdateUI() {

        GameObject window = Window;
        CustomGameObject.FindChild(window, "Detail").GetComponent<UILabel>().text = details[index];
        CustomGameObject.FindChild(window, "Detail2").GetComponent<UILabel>().text = details2[index];
        CustomGameObject.FindChild(window, "Icon").SetActive(iconList[index]);

        TextList.Clear();
        TextList.Add(textList[index]);

        SettingTitle(titles[index]);

        // The button reads "次へ" while a later page exists and "閉じる" on the last page. For example,
        // with 3 pages, index 1 shows "次へ" and index 2 shows "閉じる".
        if (details.Count > index + 1) {
            CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "次へ";
        } else {
            CustomGameObject.FindChild(Buttons, "ButtonNG/Label").GetComponent<UILabel>().text = "閉じる";
        }
	}
	
	public override void ActionNG() {
		// Once the index passes the last page, the news page opens in a web view and this window
		// is destroyed.
		index++;
		if (details.Count > index) {
			UpdateUI();
		}
		else {
			WebViewWindowAction.Create(GameCore.instance.Main, "インフォメーション", string.Empty, MasterDefineModel.GetValueToString("INFO_NEWS_URL"), 30000);
			Destroy(gameObject);
		}
	}
}
