/*
 * Holds one reward's type, id and count, and turns it into display text, icons and sprite names.
 * Rewards come from the int constructors, from a "type=id:count" string or from a JSON array. On
 * each property read the id is resolved to an item or unit master according to the type.
 * TraceRewardList2RewardText merges rewards with equal type and id before it formats each as one
 * line.
 */
using System.Collections.Generic;

/// <summary>
/// 報酬1つ分（種類は RewardType、id はアイテム・ユニットのマスターID、value は個数）
/// </summary>
public class GameRewardModel
{
	private int _type;
	private int _id;
	private int _value;
	private int _mode;
	private int _rank;

	public GameRewardModel(int type, int id, int value) : this(type, id, value, 0, 0, 0)
	{
	}

	// mode・rank は協力バトルの報酬枠と順位
	public GameRewardModel(int type, int id, int value, int sub, int mode, int rank)
	{
		_type = type;
		_id = id;
		_value = value;
		_mode = mode;
		_rank = rank;
	}

	// "種類=ID:個数"（個数を省くと1）
	public GameRewardModel(string data)
	{
		// Splits on '=' first, and without '=' the whole string is id:count with the type set to
		// RewardType.item; "4=12" gives type 4, id 12, count 1.
		string[] typeAndRest = data.Split('=');
		string[] idAndValue = typeAndRest[typeAndRest.Length - 1].Split(':');
		int.TryParse(typeAndRest.Length > 1 ? typeAndRest[0] : RewardType.item.ToString(), out _type);
		// An id that does not parse leaves _id at 0, because TryParse writes 0 on failure.
		int.TryParse(idAndValue[0], out _id);
		// A count that does not parse also becomes 1, as in "7:x".
		if (idAndValue.Length < 2 || !int.TryParse(idAndValue[1], out _value)) {
			_value = 1;
		}
	}

	public static GameRewardModel GetReward(int type, int id, int value)
	{
		return new GameRewardModel(type, id, value);
	}

	// JSON の報酬配列 [{"type":..,"id":..,"value":..}, ..] からリストを作る
	public static List<GameRewardModel> TraceRewardData2RewardList(string data)
	{
		List<GameRewardModel> result = new List<GameRewardModel>();
		// Empty input, or a null result from GetList, gives an empty list.
		if (CustomString.IsNullOrEmpty(data)) return result;
		List<object> rawList = new JsonObject(data).GetList();
		if (rawList == null) return result;
		foreach (object raw in rawList) {
			JsonObject json = new JsonObject(raw);
			result.Add(new GameRewardModel(json.GetInt("type"), json.GetInt("id"), json.GetInt("value")));
		}
		return result;
	}

	// 報酬を1行ずつ並べる（同じ報酬は個数を合計して1行）
	public static string TraceRewardList2RewardText(List<GameRewardModel> list)
	{
		List<GameRewardModel> totals = new List<GameRewardModel>();
		foreach (GameRewardModel reward in list) {
			// Merges by type and id only, and builds new models so the input rewards keep their
			// values; item 5 ×2 and item 5 ×3 give one line with ×5, and mode and rank are
			// dropped.
			GameRewardModel total = totals.Find(x => x._type == reward._type && x._id == reward._id);
			if (total == null) {
				totals.Add(new GameRewardModel(reward._type, reward._id, reward._value));
			} else {
				total._value += reward._value;
			}
		}
		List<string> lines = totals.ConvertAll(x => x.displayName);
		// Lines are joined with "\n", so an empty list gives an empty string.
		return string.Join("\n", lines.ToArray());
	}

	public int type { get { return _type; } }
	public int value { get { return _value; } }
	public int mode { get { return _mode; } }
	public int rank { get { return _rank; } }

	public bool IsUnitReward
	{
		get { return _type == RewardType.unit; }
	}

	public MasterItemModel item
	{
		// The master search runs again on every read of item, and likewise for unit.
		get { return _type == RewardType.item ? MasterItemModel.Find(x => x.id == _id) : null; }
	}

	private MasterUnitModel unit
	{
		get { return IsUnitReward ? MasterUnitModel.Find(x => x.id == _id) : null; }
	}

	// 個数を付けない名前
	public string displayNormalName
	{
		get {
			switch (_type) {
			case RewardType.item:
				// An unknown master id gives an empty name, not null.
				return item == null ? string.Empty : item.name;
			case RewardType.unit:
				return unit == null ? string.Empty : unit.name;
			case RewardType.gold:
				return "ゴールド";
			case RewardType.payCoin:
				return "有償魔王石";
			case RewardType.payCoin2:
			case RewardType.payCoinGold:
				return "魔王石";
			case RewardType.coin:
				return "魔金貨";
			case RewardType.medal:
				return "メダル";
			case RewardType.frendPoint:
				return "フレンドポイント";
			}
			// Any other type has no name, so displayName then shows only the number and "個", for
			// example "3個".
			return string.Empty;
		}
	}

	// 個数
	public string displayCount
	{
		// A value of 3 gives "×3".
		get { return "×" + _value; }
	}

	public string displayName
	{
		get {
			// Unit shows only its name, item gives name×3, gold gives 300G, medal gives メダル5枚,
			// friend points give フレンドポイント20, and other types give name3個.
			switch (_type) {
			case RewardType.unit:
				return displayNormalName;
			case RewardType.item:
				return displayNormalName + displayCount;
			case RewardType.gold:
				return _value + "G";
			case RewardType.medal:
				return displayNormalName + _value + "枚";
			case RewardType.frendPoint:
				return displayNormalName + _value;
			}
			return displayNormalName + _value + "個";
		}
	}

	// 2行表示（名前と個数）
	public string displayNameType2
	{
		// Units show only their name, and other types put the count on a second line, for example
		// the name, then "\n", then "×2".
		get { return IsUnitReward ? displayNormalName : displayNormalName + "\n" + displayCount; }
	}

	public string rareSpriteName
	{
		get {
			// Item is checked before unit, and only one of them can be non-null because each needs
			// its own type.
			if (item != null) return item.rareSpriteName;
			if (unit != null) return unit.rankSpriteName();
			return string.Empty;
		}
	}

	public string ElementName
	{
		get {
			if (item != null) return item.ElementSpriteName();
			if (unit != null) return unit.elementSpriteName();
			return string.Empty;
		}
	}

	// アイコンの大きさ
	public int spriteIconWidth { get { return 100; } }
	public int spriteIconHeight { get { return 100; } }

	// ユニット報酬の全身画像（ユニットでなければ null）
	public UIAtlas unitAtlasName
	{
		get { return unit == null ? null : unit.unitAtlas; }
	}

	public string unitSpriteName
	{
		get { return unit == null ? string.Empty : unit.unitSpriteName; }
	}

	// アイコン画像（通貨はショップと同じアイコン）
	public void ChangeIconSprite(UISprite sprite)
	{
		if (sprite == null) return;
		if (item != null) {
			item.ChangeSprite(sprite);
		} else if (unit != null) {
			unit.ChangeSprite(sprite, false);
		} else if (_type == RewardType.gold) {
			// Currency types use fixed icons: one for gold, one for all four coin types and one
			// for friend points, while medals and unknown types clear the sprite name.
			MasterItemModel.ChangeSprite(sprite, 46);
		} else if (_type == RewardType.payCoin || _type == RewardType.payCoin2 || _type == RewardType.payCoinGold || _type == RewardType.coin) {
			MasterItemModel.ChangeSprite(sprite, 47);
		} else if (_type == RewardType.frendPoint) {
			MasterItemModel.ChangeSprite(sprite, 45);
		} else {
			sprite.spriteName = string.Empty;
		}
	}

	// ユニットは全身画像、それ以外はアイコン
	public void ChangeIconSprite2(UISprite sprite)
	{
		if (unit != null) {
			unit.ChangeSprite(sprite);
		} else {
			ChangeIconSprite(sprite);
		}
	}
}
