/*
 * Builds one row of the arena ranking list from a user's ranking data. Create instantiates the row
 * prefab, attaches this component, stores the data and the placement, and only then calls
 * UpdateUI, which reads both. UpdateUI puts the user's unit doll under the UnitPos child, fills
 * the name, rank, point and placement labels, and gives the top three placements a medal icon. The
 * doll's button and the whole row both start the same ArenaController coroutine, which opens the
 * ranking detail for this user.
 */
using UnityEngine;

/// <summary>
/// ランキング一覧
/// </summary>
public class ArenaRankingButtonAction : HelperButtonAction
{
#region プロパティ
	private RankingDataModel.UserRankingDatas userDatas;
	private int rankingNum;
	
	/// <summary>
	/// Like the other child lookups here, this searches the hierarchy on every access and does not
	/// cache the result.
	/// </summary>
	protected override GameObject UnitDollPosObj { // 敵ユニットのポジションオブジェクト
		get { return CustomGameObject.FindChild(this.gameObject, "UnitPos"); }
	}
	

	private UILabel RankingLabel { // 順位
		get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "Ranking"); }
	}
	private UILabel ArenaRankLabel { // ランクラベル
		get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "ArenaRank");}
	}
	private UILabel ArenaRankPointLabel { // ポイント
		get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "RankPoint");}
	}
	private UISprite RankingIconSprite { // 順位アイコン
		get { return CustomGameObject.FindComponent<UISprite>(this.gameObject, "RankingIcon");}
	}

	
#endregion

#region メソッド
	/// <summary>
	/// 作成
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="data">Data.</param>
	/// <param name="rankingNum">Ranking num.</param>
	public static GameObject Create (GameObject parent, RankingDataModel.UserRankingDatas data, int rankingNum)
	{
		GameObject obj = GameView.CreateParts ("Arena/ButtonArenaRanking", parent);
		ArenaRankingButtonAction action = CustomGameObject.AddComponentSafe<ArenaRankingButtonAction>(obj);
		action.userDatas = data;
		action.rankingNum = rankingNum;
		// Both fields have to be assigned before this call, because UpdateUI reads them.
		action.UpdateUI ();
		return obj;
	}
	
	/// <summary>
	/// UIの更新
	/// </summary>
	public override void UpdateUI ()
	{
		//ユニット
		GameUnitModel unit = userDatas.ButtonShowUnit();
		// When the data gives no unit, no doll is built, but the row still gets its labels.
		if (unit != null) { //ユニットモデルは作成できる
			GameObject obj = GameUnitDollAction.Create (UnitDollPosObj, unit, 0, 0); //ユニットを作成
			UnitDollAction act = obj.GetComponent<UnitDollAction>();
			if (act != null) {
				// The doll's own button goes to ActionFrame, so tapping the unit opens the same
				// detail as tapping the row.
				GameView.UpdateButtonAction (act.buttonObject, ActionFrame , userDatas, 1);
			}
		}
				
		
		// ユーザー名
		this.PlayerNameLabel.text = userDatas.GetUserName();	// プレイヤーの名前のテキストと送られてきたデータ内の名前を統一する
		//ランク名
		int rank = userDatas.ArenaRank();
		MasterArenaBattleRankModel rankData = MasterArenaBattleRankModel.GetArenaBattleRank(rank);
		// When no master entry matches the rank, the label keeps whatever text the prefab already
		// had.
		if (rankData != null) {
			ArenaRankLabel.text = rankData.rankName();
		}
		//ランクポイント
		ArenaRankPointLabel.text = "(" + userDatas.ArenaRankPoint() +"ポイント)";
		// ランク
		RankingLabel.text = rankingNum + "位";
		
		//ランキングアイコン
		SetRankingIcon(rankingNum);
		
		// ボタン全体
		GameView.UpdateButtonAction (this.gameObject, this.Action, userDatas, 1);
	}
	
	/// <summary>
	/// ランキングアイコンの設定
	/// </summary>
	/// <param name="rankingNum">Ranking num.</param>
	private void SetRankingIcon(int rankingNum){
		UISprite sprite = RankingIconSprite;
		if (sprite != null) {
			string icon = RankingIconName(rankingNum);
			// Placements with no icon name, such as 4 or 0, hide the sprite object. Placements 1
			// to 3 swap in a medal sprite instead.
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
		// Only placements 1, 2 and 3 have icons. Every other value, negatives included, returns an
		// empty string.
		if(rankingNum == 1){
			return "arena_icon_ranking_01";
		}else if (rankingNum == 2){
			return "arena_icon_ranking_02";
		}else if (rankingNum == 3){
			return "arena_icon_ranking_03";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// 枠アクションボタン処理(ランキング詳細)
	/// </summary>
	/// <param name="param">Parameter.</param>
	public override void ActionFrame (object param)
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().CreateRankingDetail(this.userDatas));
	}
	
	/// <summary>
	/// 詳細表示ボタン処理
	/// </summary>
	/// <param name="param">Parameter.</param>
	public override void Action (object param)
	{
		// This does the same thing as ActionFrame. UpdateUI binds the two to different buttons.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().CreateRankingDetail(this.userDatas));
	}
#endregion

}
