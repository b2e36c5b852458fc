/*
 * Opens a pop-up window with one ranked player's details. Create builds the panel, stores the
 * data, then runs Init, UpdateUI and PlayWindow in that order, so the labels are filled before the
 * window plays. UpdateUI places the player's unit party under UnitStatusPos and shows the
 * placement, name and top-three icon. The placement is read from the data itself, not passed in as
 * a separate argument.
 */
using UnityEngine;

/// <summary>
/// ランキング詳細
/// </summary>
public class ArenaRankingDetailAction : CommonWindowAction
{
#region プロパティ
	private RankingDataModel.UserRankingDatas datas; //ランキングデータ
	protected override string title { //タイトル
		get { return "闘技場ランキング詳細"; }
	}
	protected override string buttonTextNG { //閉じるボタンのテキスト
		get { return "閉じる"; }
	}
	
	private UILabel RankLabel { //順位ラベル
		// These child paths are resolved relative to Window and looked up again on every access.
		get{ return CustomGameObject.FindComponent<UILabel>(Window, "Rank01/Text"); }
	}
	private UILabel NameLabel { //名前ラベル
		get{ return CustomGameObject.FindComponent<UILabel>(Window, "Rank01/Name"); }
	}
	private UISprite IconSprite { //順位アイコン用スプライト
		get{ return CustomGameObject.FindComponent<UISprite>(Window, "Rank01/Icon"); }
	}
	
	private GameObject UnitStatePos { //ユニットステータスのオブジェクト
		get { return CustomGameObject.FindChild(Window, "UnitStatusPos");}
	}

#endregion
#region メソッド
	/// <summary>
	/// 作成
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="datas">ランキングデータ.</param>
	public static GameObject Create (GameObject parent, RankingDataModel.UserRankingDatas datas) {
		int depth = 1005;
		GameObject obj = GameView.CreateUIPanel<ArenaRankingDetailAction> ("Arena/ArenaRankingDetail", parent, depth);
		ArenaRankingDetailAction act = obj.GetComponent<ArenaRankingDetailAction>();
		// The data has to be set before UpdateUI, which reads rankingNum and the user name from
		// it.
		act.datas = datas;
		act.Init ();
		act.UpdateUI ();
		act.PlayWindow();
		return obj;
	}
	
	/// <summary>
	/// UI周りの更新
	/// </summary>
	private void UpdateUI(){
		//ユニットを表示させる
		ArenaUnitPartyAction.Create(UnitStatePos, datas);
		//ランキングとプレイヤー名を表示させる
		RankLabel.text = datas.rankingNum + "位"; //順位
		NameLabel.text = datas.GetUserName();	//プレイヤー名
		//ランキングアイコン
		SetRankingIcon(datas.rankingNum);
		
	}	
	
	/// <summary>
	/// ランキングアイコンの設定
	/// </summary>
	/// <param name="rankingNum">Ranking num.</param>
	private void SetRankingIcon(int rankingNum){
		UISprite sprite = IconSprite;
		if (sprite != null) {
			string icon = RankingIconName(rankingNum);
			// The rule matches the list row: placements 1 to 3 get a medal sprite, and any other
			// placement hides the sprite.
			if(CustomString.IsNullOrEmpty(icon)){
				sprite.gameObject.SetActive(false);
			}else{
				sprite.spriteName = icon;
			}
		}
	}
	/// <summary>
	/// ランキングアイコンの名前を決める
	/// </summary>
	/// <returns>The icon name.</returns>
	/// <param name="rankingNum">Ranking num.</param>
	private string RankingIconName(int rankingNum){
		if(rankingNum == 1){
			return "arena_icon_ranking_01";
		}else if (rankingNum == 2){
			return "arena_icon_ranking_02";
		}else if (rankingNum == 3){
			return "arena_icon_ranking_03";
		}
		return string.Empty;
	}
	
#endregion

}
