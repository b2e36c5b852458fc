/*
 * Fills the labels and markers of a helper-selection button prefab from a GameUnitModel. Each
 * property looks up its child object by path every time it is read, so a renamed or missing child
 * in the prefab breaks that property. Callers choose which parts to fill: SetFirnd handles the
 * friend markers and friend-point text, SetStar handles the star count, and SetUnitStatus handles
 * HP and leader skill. FriendPointShow toggles the point label.
 */
using UnityEngine;

public class BaseHelperButtonAction : CommonObjectAction
{
	protected static string PrefabName = "World/ButtonHelper";

	/// <summary>
	/// Repeated reads within one method repeat the search; nothing is cached between calls.
	/// </summary>
	protected GameObject FriendObj { get { return CustomGameObject.FindChild(this.gameObject, "Friend"); } }

	// ユーザー名
	protected UILabel PlayerNameLabel { get { return CustomGameObject.FindChild(this.gameObject, "PlayerName").GetComponent<UILabel>(); } }

	// ランク
	protected UISprite RankSprite { get { return CustomGameObject.FindChild(this.gameObject, "Rank").GetComponent<UISprite>(); } }

	// ステータス
	protected UILabel St2Label { get { return CustomGameObject.FindChild(this.gameObject, "St2").GetComponent<UILabel>(); } }
	protected UILabel St3Label { get { return CustomGameObject.FindChild(this.gameObject, "St3").GetComponent<UILabel>(); } }

	// スターアップ
	protected GameObject StarObj { get { return CustomGameObject.FindChild(this.gameObject, "Star"); } }
	protected UILabel StarUpLabel { get { return CustomGameObject.FindChild(this.gameObject, "Star/UpCount").GetComponent<UILabel>(); } }

	protected UILabel FpLabel { get { return CustomGameObject.FindComponent<UILabel>(this.gameObject, "Fp"); } }

	protected UILabel DateLabel { get { return CustomGameObject.FindChild(this.gameObject, "Date").GetComponent<UILabel>(); } }

	// ユニットフレームのポジション
	protected virtual GameObject UnitDollPosObj { get { return CustomGameObject.FindChild(this.gameObject, "UnitFrame"); } }

	// フレンドお気に入り
	protected GameObject FriendFavoriteObj { get { return CustomGameObject.FindChild(this.gameObject, "FriendFavorite"); } }

	/// <summary>
	/// The end position is 140 units less than whatever the base class reports.
	/// </summary>
	public override int endPos { get { return base.endPos - 140; } }	// サポートだとこうしないとビューポートの端っこにくる

	/// <summary>
	/// フレンド登録
	/// </summary>
	/// <param name="gameUnit">Game unit.</param>
	public void SetFirnd(GameUnitModel gameUnit)
	{
		if (gameUnit == null)
		{
			return;
		}

		// Both markers are hidden first. A non-friend then shows neither marker, and a friend
		// shows exactly one of the two.
		FriendObj.SetActive(false);
		FriendFavoriteObj.SetActive(false);

		// A null result means the helper is not on the friend list, so the other-user point amount
		// is shown.
		UserFriendModel userFriend = UserFriendModel.GetFriend(gameUnit.userId);

		if (userFriend == null)
		{
			FpLabel.text = MasterDefineModel.GetFriendPointByOther() + "ポイント";
		}
		else
		{
			FpLabel.text = MasterDefineModel.GetFriendPointByFriend() + "ポイント";
			if (userFriend.IsFriendFavorite)
			{
				FriendFavoriteObj.SetActive(true);
			}
			else
			{
				FriendObj.SetActive(true);
			}
		}

		// すでにお手伝い1回済のユーザー
		if (UserModel.myUser.IsHelpOnceUser(gameUnit.userId))
		{
			FpLabel.text = MasterDefineModel.GetFriendPointByAlready() + "ポイント";
		}

		// フレンドポイントMAX
		if (UserModel.myUser.isMaxFriendPoint)
		{
			FpLabel.text = "フレンドポイント最大です";
		}
	}

	public void FriendPointShow(bool show)
	{
		// The label's visibility is changed only when a "Fp" label is found.
		if (FpLabel != null)
		{
			FpLabel.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Star Up
	/// </summary>
	/// <param name="gameUnit">Game unit.</param>
	public void SetStar(GameUnitModel gameUnit)
	{
		if (gameUnit == null)
		{
			return;
		}

		// For a count of 0 or less, the star object's active state is left unchanged.
		if (gameUnit.powerUpCount > 0)
		{
			StarObj.SetActive(true);
			StarUpLabel.text = gameUnit.powerUpCount.ToString();
		}
	}

	/// <summary>
	/// ユニットステータス
	/// </summary>
	/// <param name="gameUnit">Game unit.</param>
	public void SetUnitStatus(GameUnitModel gameUnit)
	{
		if (gameUnit == null)
		{
			return;
		}

		St2Label.text = "HP:" + gameUnit.fixedHp;
		// St3 is emptied before appending, so it ends up holding only the skill detail or the
		// no-skill text.
		St3Label.text = string.Empty;
		if (gameUnit.leaderSkill != null)
		{
			St3Label.text += gameUnit.leaderSkill.detail;
		}
		else
		{
			St3Label.text += "リーダースキルなし";
		}

		// The rank sprite is hidden in every case for helper buttons.
		RankSprite.gameObject.SetActive(false);
	}
}
