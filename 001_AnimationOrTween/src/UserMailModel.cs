using System;
using System.Collections;
using System.Collections.Generic;

//======================================================================
// UserMailModel
//======================================================================
/// <summary>
/// UserMailモデル
/// </summary>
public class UserMailModel : CommonModel
{
	/// <summary>
	/// These are cached on first use; later changes to temp or create fields do not refresh them.
	/// </summary>
	GameRewardModel _gameReward;
	DateTime? _createDate;
	DateTime? _deleteDateLeft;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserMailModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	// =====================================================================

	static List<UserMailModel> list = new List<UserMailModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserMailModel Find (Predicate<UserMailModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserMailModel> FindAll (Predicate<UserMailModel> match)
	{
		return list.FindAll (match);
	}

	// =====================================================================

	/// <summary>
	/// API取得のアイテムで必要なものだけ積み直す
	/// </summary>
	/// <returns>The replace.</returns>
	/// <param name="jsonString">Json string.</param>
	public static IEnumerator Replace (object jsonString)
	{
		if (jsonString == null) {
			yield break;
		}
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			yield break;
		}
		List<object> json = jsonObject.GetList ();
		for (int i = 0; i < json.Count; i++) {
			if (json [i] == null) {
				continue;
			}
			UserMailModel data = new UserMailModel (json [i]);
			UserMailModel now = UserMailModel.list.Find (x => x.id == data.id);
			if (data.jsonObject.GetInt ("status") == 0) {
				UserMailModel.list.Remove (now);
				continue;
			}
			if (now == null) {
				UserMailModel.list.Add (data);
			} else {
				int index = UserMailModel.list.FindIndex (x => x.id == data.id);
				UserMailModel.list [index] = data;
			}
			yield return null;
		}
	}

	/// <summary>
	/// 情報リスト 
	/// </summary>
	/// <returns>The list.</returns>
	public static List<UserMailModel> GetList ()
	{
		// Types 1 and 3 are inbox mail; expired mail is hidden. Reversed so the last received
		// comes first, assuming the server sends rows in order.
		List<UserMailModel> result = FindAll (x => (x.type == 1 || x.type == 3) && x.isShow);
		result.Reverse ();
		return result;
	}

	/// <summary>
	/// 気持ちリスト
	/// </summary>
	/// <returns>The request.</returns>
	public static List<UserMailModel> GetRequest ()
	{
		List<UserMailModel> result = FindAll (x => x.type == 2);
		result.Reverse ();
		return result;
	}

	/// <summary>
	/// プレイヤーメールを削除します。
	/// </summary>
	/// <param name="userMail">User mail.</param>
	public static void Remove (UserMailModel userMail)
	{
		// Matches by reference, so only this exact instance is removed, not other rows with the
		// same id.
		list.RemoveAll (x => x == userMail);
	}

	/// <summary>
	/// Removes at identifier.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void RemoveAtId (int id)
	{
		list.RemoveAll (x => x.id == id);
	}

	/// <summary>
	/// 情報メール数を返す
	/// </summary>
	/// <value>The count.</value>
	public static int GetMailCount ()
	{
		return UserMailModel.GetList ().Count;
	}

	/// <summary>
	/// 表示する分だけの新しいメールの数
	/// </summary>
	/// <returns>The mail count for new.</returns>
	public static int GetMailCountForNew ()
	{
		// Counts only mail that is shown and unexpired, so expired unread mail does not raise the
		// new badge.
		return UserMailModel.GetList ().FindAll (x => x.isNew).Count;
	}

	/// <summary>
	/// 完全リセット
	/// </summary>
	/// <returns><c>true</c>, if reset was ised, <c>false</c> otherwise.</returns>
	public static void Reset ()
	{
		list = new List<UserMailModel> ();
	}

	public static void Set (object jsonString)
	{
		list = new List<UserMailModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserMailModel (jsonObj));
		}
	}

	/// <summary>
	/// メールタイプ
	/// </summary>
	/// <value>The type.</value>
	public int type {
		get { 
			return jsonObject.GetInt ("type");
		}
	}

	/// <summary>
	/// 内容
	/// </summary>
	/// <value>The text.</value>
	public string text {
		get { 
			return jsonObject.GetString ("text");
		}
	}

	/// <summary>
	/// メールの状態
	/// </summary>
	/// <value>The mail status.</value>
	public int mailStatus {
		get { 
			return jsonObject.GetInt ("mail_status");
		}

		set {
			jsonObject.SetInt ("mail_status", value);
		}
	}

	/// <summary>
	/// プレゼントの状態
	/// </summary>
	/// <value>The temp status.</value>
	public int tempStatus {
		get {
			return jsonObject.GetInt ("temp_status");
		}

		set {
			jsonObject.SetInt ("temp_status", value);
		}
	}

	/// <summary>
	/// プレゼント種類
	/// </summary>
	/// <value>The temp type.</value>
	public int tempType {
		get { 
			return jsonObject.GetInt ("temp_type");
		}
	}

	/// <summary>
	/// プレゼント値
	/// </summary>
	/// <value>The temp value.</value>
	public int tempValue {
		get { 
			return jsonObject.GetInt ("temp_value");
		}
	}

	/// <summary>
	/// プレゼントＩＤ
	/// </summary>
	/// <value>The temp identifier.</value>
	public int tempId {
		get { 
			return jsonObject.GetInt ("temp_id");
		}
	}

	/// <summary>
	/// 配信日
	/// </summary>
	/// <value>The create.</value>
	public string create {
		get { 
			return jsonObject.GetString ("create");
		}
	}

	/// <summary>
	/// 新しいかどうか
	/// </summary>
	/// <value><c>true</c> if is new; otherwise, <c>false</c>.</value>
	public bool isNew {
		get { 
			return this.mailStatus < 1;
		}
	}

	/// <summary>
	/// プレゼントがあるかどうか
	/// </summary>
	/// <value><c>true</c> if is present; otherwise, <c>false</c>.</value>
	public bool isPresent {
		get { 
			return this.tempType > 0;
		}
	}

	/// <summary>
	/// 確認済み
	/// </summary>
	/// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
	public bool isOpen {
		get { 
			return this.mailStatus > 0;
		}
	}

	/// <summary>
	/// 受け取り済み
	/// </summary>
	/// <value><c>true</c> if is present open; otherwise, <c>false</c>.</value>
	public bool isPresentOpen {
		get { 
			return this.tempStatus > 0;
		}
	}

	/// <summary>
	/// 表示可能な物の判定
	/// </summary>
	/// <value><c>true</c> if is show; otherwise, <c>false</c>.</value>
	public bool isShow {
		get { 
			// Past the deadline the mail is hidden even though it stays in the list until removed.
			if (XDate.NowDate > DeleteDateLeft ()) {
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// 表示用の名前
	/// </summary>
	/// <value>The display text.</value>
	public string displayName {
		get {
			// A present whose reward fails to build falls through to the type 3 label or the
			// sender name.
			if (this.isPresent && this.gameReward != null) {
				return this.gameReward.displayName;
			}
			if (this.type == 3) {
				return "運営から";
			}
			return name;
		}
	}

	/// <summary>
	/// 表示用タイトル
	/// </summary>
	/// <value>The display text.</value>
	public string displayText {
		get {
			if (this.type == 3) {
				if (!this.isPresent) {
					return text;
				} else {
					// The bracketed hex codes are colour tags for the UI text; grey once claimed,
					// yellow while waiting.
					return this.isPresentOpen ? text + "\n受け取り済：[AAAAAA]" + this.gameReward.displayName + "[-]" : text + "\nプレゼント：[FFFF00]" + this.gameReward.displayName + "[-]";			
				}
			}
			return text;
		}
	}

	/// <summary>
	/// プレゼント情報
	/// </summary>
	/// <value>The game reward.</value>
	public GameRewardModel gameReward { 
		get {
			if (_gameReward == null) {
				_gameReward = new GameRewardModel (this.tempType, this.tempId, this.tempValue, 0, 0, 0);
			}
			return _gameReward;
		}
	}

	// =====================================================================

	/// <summary>
	/// 開封済みにし、API実行
	/// </summary>
	public void ExecuteOpen ()
	{
		// The local status is set before the request is sent, so the mail shows as read at once
		// even if the API call fails.
		jsonObject.SetInt ("mail_status", (int)UserMailStatus.open);
		GameApi request = new GameApi ();
		request.AddParam ("scene", "mail/open");
		request.AddParam ("game_key", GameValue.gameKey);
		request.AddParam ("user_mail_id", this.id);
		GameCore.instance.StartCoroutine (request.Execute ());
	}

	/// <summary>
	/// 短いテキスト表現
	/// </summary>
	/// <value>The display short text.</value>
	public string displayShortText {
		get {
			if (text.Length > 80) {
				// Longer than 80 characters is cut to 79 plus the ellipsis, 80 characters in all.
				return text.Substring (0, 79) + "…";
			} else {
				return text;
			}
		}
	}

	/// <summary>
	/// 作成日時を取得する
	/// </summary>
	/// <returns>作成日時</returns>
	public DateTime CreateDate ()
	{
		if (_createDate == null) {
			_createDate = XDate.GetDate (this.create);
		}
		return (DateTime)_createDate;
	}

	/// <summary>
	/// 削除までの期日を取得する
	/// </summary>
	/// <returns>削除までの期日</returns>
	public DateTime DeleteDateLeft ()
	{
		if (_deleteDateLeft == null) {
			DateTime time = CreateDate ();
			// Expiry is the create time plus the master-defined mail lifetime in seconds; e.g. a
			// lifetime of 86400 gives one day after creation.
			time = time.AddSeconds (MasterDefineModel.GetDeleteMailTime ());
			_deleteDateLeft = time;
		}
		return (DateTime)_deleteDateLeft;
	}
}
