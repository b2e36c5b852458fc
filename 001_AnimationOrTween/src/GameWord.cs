/*
 * Maps numeric codes from master data to Japanese display strings through fixed dictionaries, and
 * builds NGUI color-tagged text from them. Each lookup method reads one table and returns a
 * fallback for missing keys: an empty string, or "その他" for skill types. GetEffectStatusDetail
 * combines a status name with a suffix chosen by es.type and by which range es.effect falls in,
 * and colors the suffix green or red. Mail reward names read the item and unit master models.
 */
using System.Collections.Generic;

/// <summary>
/// 文字列をスクリプトで扱う用のクラスです
/// </summary>
public class GameWord
{
	/// <summary>
	/// アイテムのタイプ
	/// </summary>
	/// <value>The type of the item.</value>
	private static readonly Dictionary<int, string> itemTypeName = new Dictionary<int, string>()
	{
		{1, "消費"},
		{2, "その他"},
		{3, "その他"},
		{4, "剣"},
		{5, "刀"},
		{6, "槍"},
		{7, "爪"},
		{8, "拳"},
		{9, "弓"},
		{10, "楽器"},
		{11, "ムチ"},
		{12, "短剣"},
		{13, ""},
		{14, "斧"},
		{15, ""},
		{16, "杖"},
		{17, "兜"},
		{18, "鎧"},
		{19, "盾"},
		{20, "装飾"},
		{21, "帽子"},
		{22, "服"},
		{23, ""},
		{24, ""},
	};
	
	/// <summary>
	/// ユニットの種族
	/// </summary>
	/// <value>The type of the unit.</value>
	private static readonly Dictionary<int, string> unitTypeName = new Dictionary<int, string>()
	{
		{1, "人間"},
		{2, "魔物"},
		{3, "人間"},
	};
	
	/// <summary>
	/// ユニット属性
	/// </summary>
	/// <value>The type of the element.</value>
	private static readonly Dictionary<int, string> elementTypeName = new Dictionary<int, string>()
	{
		{1, "無"},
		{2, "火"},
		{3, "水"},
		{4, "木"},
		{5, "光"},
		{6, "闇"},
	};
	
	/// <summary>
	/// スキルタイプ
	/// </summary>
	/// <value>The type of the skill mode.</value>
	private static readonly Dictionary<int, string> skillModeName = new Dictionary<int, string>()
	{
		{0, "特殊"},
		{1, "特技"},
		{2, "呪文"},
		{3, "パッシブ"},
	};
	
	/// <summary>
	/// スキルジャンル
	/// </summary>
	/// <value>The type of the skill.</value>
	private static readonly Dictionary<int, string> skillTypeName = new Dictionary<int, string>()
	{
		{0, "その他"},
		{1, "物理"},
		{2, "魔法"},
		{3, "ブレス"},
		{4, "体技"},
		{5, "道具"},
		{6, "回復魔法"},
		{7, "回復"},
	};
	
	/// <summary>
	/// 効果対象
	/// </summary>
	/// <value>The effect target.</value>
	private static readonly Dictionary<int, string> effectTargetName = new Dictionary<int, string>()
	{
		{0, ""},
		{1, "敵単体"},
		{2, "味方単体"},
		{3, "敵全体"},
		{4, "味方全体"},
		{5, "自分自身"},
		{6, "敵ランダム"},
		{7, "味方ランダム"},
		{8, "全体ランダム"},
	};
	
	/// <summary>
	/// 効果タイプ
	/// </summary>
	/// <value>The effect status.</value>
	private static readonly Dictionary<int, string> effectStatusName = new Dictionary<int, string>()
	{	
		{7, "呪文封じ"},
		{8, "特技封じ"},
		{9, "道具封じ "},
		{10, "毒"},
		{11, "睡眠"},
		{12, "幻惑"},
		{13, "かばう"},
		{14, "即死"},
		{15, "アンデッド"},
		{16, "精神汚染 "},
		{17, "オートリバイブ"},
		{18, "再生 "},
		{19, "HP再生"},
		{20, "MP再生"},
		{23, "限界突破 "},
		{24, "行動不能"},
		{25, "限界突破制限 "},
		{26, "恐怖"},
		{27, "衰弱"},
		{28, "勇猛"},
		{60, "火 "},
		{61, "水 "},
		{62, "木 "},
		{63, "光 "},
		{64, "闇 "},
		{65, "物理攻撃"},
		{66, "魔法攻撃"},
		{67, "ブレス攻撃"},
		{68, "体技"},
		{69, "道具"},
		{70, "回復スキル強化"},
		{71, "回復"},
		{100, "耐性火 "},
		{101, "耐性水 "},
		{102, "耐性木 "},
		{103, "耐性光 "},
		{104, "耐性闇 "},
		{105, "耐性毒"},
		{106, "耐性眠り"},
		{107, "耐性幻惑"},
		{108, "耐性行動不能"},
		{109, "耐性呪文不能"},
		{110, "耐性特技不能"},
		{111, "耐性道具不能"},
		{112, "物理耐性"},	
		{113, "魔法耐性"},
		{114, "ブレス耐性"},
		{115, "体技 "},
		{116, "即死"},
		{117, "アンデッド化"},
		{118, "精神汚染"},
		{136, "物理攻撃"},
		{137, "魔法攻撃"},
		{138, "ブレス攻撃"},
		{139, "物理耐性"},
		{140, "魔法耐性"},
		{141, "火"},
		{142, "水"},
		{143, "木"},
		{144, "光"},
		{145, "闇"},
		{146, "攻撃"},
		{147, "防御"},
		{148, "魔攻"},
		{149, "魔防"},
		{150, "素早さ"},
		{151, "命中率 "},
		{152, "回避率 "},
		{153, "必殺率 "},
		{154, "ブレス耐性"},		
		{156, "追加ダメージ 物理攻撃(無)"},
		{157, "追加ダメージ 物理攻撃(火)"},
		{158, "追加ダメージ 物理攻撃(水)"},
		{159, "追加ダメージ 物理攻撃(木)"},
		{160, "追加ダメージ 物理攻撃(光)"},
		{161, "追加ダメージ 物理攻撃(闇)"},
		{162, "追加ダメージ 魔法攻撃(無)"},
		{163, "追加ダメージ 魔法攻撃(火)"},
		{164, "追加ダメージ 魔法攻撃(水)"},
		{165, "追加ダメージ 魔法攻撃(木)"},
		{166, "追加ダメージ 魔法攻撃(光)"},
		{167, "追加ダメージ 魔法攻撃(闇)"},
		{171, "HP+1"},
		{172, "MP+1"},
		{173, "攻撃+1"},
		{174, "防御+1"},
		{175, "素早さ+1"},
		{176, "魔攻+1"},
		{177, "魔防+1"},
		
		{185, "熟練度ポイント獲得"},
		{186, "上限解放 Dランク"},
		{187, "上限解放 Cランク"},
		{188, "上限解放 Bランク"},
		{189, "上限解放 Aランク"},
		{190, "上限解放 Sランク"},
		{191, "上限解放 SSランク"},
		{192, "スキル枠+1"},
		{194, "HP"},
		{195, "SP"},					//195
		{196, "攻撃"},
		{197, "防御"},
		{198, "素早さ"},
		{199, "魔攻"},
		{200, "魔防"},					//200
		{201, "HP"},
		{202, "SP"},					//202
		{203, "攻撃"},
		{204, "防御"},
		{205, "素早さ"},				//205
		{206, "魔攻"},
		{207, "魔防"},
		{208, "命中率"},
		{209, "回避率"},
		{210, "必殺率"},				//210
		{211, "開始SP増加"},
		{212, "自動SP回復量増加"},
		{213, "常時HP"},
		{214, "常時SP"},
		{215, "HP再生"},				//215
		{216, "SP再生"}					//216
	};
	
	/// <summary>
	/// チームA〜H
	/// </summary>
	/// <value>The type of the group.</value>
	private static readonly Dictionary<int, string> groupName = new Dictionary<int, string>()
	{
		{0, ""},   //0
		{1, "A"},
		{2, "B"},
		{3, "C"},
		{4, "D"},
		{5, "E"},
		{6, "F"},
		{7, "G"},
		{8, "H"},   //8
	};
	
	/// <summary>
	/// 戦闘で使用するコマンド名
	/// </summary>
	/// <value>The name of the battle command.</value>
	private static readonly Dictionary<int, string> battleCommandName = new Dictionary<int, string>()
	{
		{0, ""},
		{1, "こうげき"},
		{2, "とくぎ"},
		{3, "どうぐ"},
		{4, "ぼうぎょ"},
		{5, "限界突破"}
	};
	
	/// <summary>
	/// 戦闘時の作戦
	/// </summary>
	/// <value>The name of the battle tactics.</value>
	private static readonly Dictionary<int, string> battleTacticsName = new Dictionary<int, string>()
	{
		{1, "攻撃オンリー"},
		{2, "フルボッコ"},
	};
	
	/// <summary>
	/// Missing keys give string.Empty, and some keys also map to an empty string, so an empty
	/// result does not prove the key is unknown.
	/// </summary>
	public static string GetItemTypeName(int value)
	{
		return itemTypeName.ContainsKey(value) ? itemTypeName[value] : string.Empty;
	}
	
	public static string GetUnitTypeName(int value)
	{
		return unitTypeName.ContainsKey(value) ? unitTypeName[value] : string.Empty;
	}
	
	public static string GetElementName(int value)
	{
		return elementTypeName.ContainsKey(value) ? elementTypeName[value] : string.Empty;
	}
	
	public static string GetSkillModeName(int value)
	{
		return skillModeName.ContainsKey(value) ? skillModeName[value] : string.Empty;
	}
	
	public static string GetSkillTypeName(int value)
	{
		// Unknown keys fall back to "その他", the same text as key 0.
		return skillTypeName.ContainsKey(value) ? skillTypeName[value] : "その他";
	}
	
	public static string GetEffectTargetName(int value)
	{
		return effectTargetName.ContainsKey(value) ? effectTargetName[value] : string.Empty;
	}
	
	public static string GetEffectStatusName(int value, string tailStr = "")
	{
		// tailStr is appended only when the key is found; an unknown key returns an empty string
		// without it.
		return effectStatusName.ContainsKey(value) ? effectStatusName[value] + tailStr : string.Empty;
	}

	/// <summary>
	/// Only types 3 and 5 produce text; every other type returns an empty string.
	/// </summary>
	public static string GetEffectStatusTypeText(MasterEffectStatusModel es)
	{
		var typeText = string.Empty;
		switch (es.type) {
			case 3:
				typeText = "付与";
				break;
			case 5:
				typeText = "回復";
				break;
		}
		return typeText;
	}
	
	public static string GetEffectStatusDetail(MasterEffectStatusModel es)
	{
		// The name is looked up without a tail, so an unknown effect gives an empty name and the
		// result starts with a space.
		var str = GetEffectStatusName(es.effect);
		var type = "";
		var isDisplayPlus = true;
		
		// Types 3 and 5 use a fixed suffix and skip the effect ranges below; type 3 is shown in
		// red and type 5 in green.
		if (es.type == 3)
		{
			isDisplayPlus = false;
			type += "付与";
		}
		else if (es.type == 5)
		{
			type += "回復";
		}
		else
		{
			//head
			if (es.effect >= 7 && es.effect <= 25)
			{
				// For effects 7 to 25, a hit of exactly 100 shows "無効" and any other hit shows
				// "耐性".
				type += es.hit != 100 ? "耐性" : "無効";

			}
			
			// The ranges are tested independently, and each appends its own text. Here the value
			// is shown as a signed percentage; for example, -15 gives "-15%" in red.
			if (es.effect >= 136 && es.effect <= 154)
			{
				if (es.value >= 0)
				{
					type += "+" + es.value.ToString() + "%";
				}
				else
				{
					type += "-" + (es.value * -1).ToString() + "%";
					isDisplayPlus = false;
				}
			}
			
			// For effects 156 to 167, only the direction is shown, not the amount.
			if (es.effect >= 156 && es.effect <= 167)
			{
				if (es.value >= 0)
				{
					type += "増加";
				}
				else
				{
					type += "減少";
					isDisplayPlus = false;
				}
			}
			
			// Uses the same signed percentage format as effects 136 to 154.
			if (es.effect >= 194 && es.effect <= 210)
			{
				if (es.value >= 0)
				{
					type += "+" + es.value.ToString() + "%";
				}
				else
				{
					type += "-" + (es.value * -1).ToString() + "%";
					isDisplayPlus = false;
				}
			}
			
			if (es.effect == 185)
			{
				if (es.value >= 0)
				{
					type += es.value.ToString() + "付与";
				}
				else
				{
					type += (es.value * -1).ToString() + "減少";
					isDisplayPlus = false;
				}
			}

			// For effects 213 to 216, a non-negative value is shown as a recovery amount and a
			// negative one as damage.
			if(es.effect >= 213 && es.effect <= 216)
			{
				if (es.value >= 0)
				{
					type += es.value.ToString() + "回復";
				}
				else
				{
					type += (es.value * -1).ToString() + "ダメージ";
					isDisplayPlus = false;
				}
			}
		}
		
		// A value of 0 counts as non-negative, so it is green. Example: effect 10 with type 3
		// gives "毒 [ff0000]付与[-]". The [-] closes the NGUI color tag.
		str = str + " " + (isDisplayPlus ? "[00FF00]" + type :  "[ff0000]" + type);
		str = str + "[-]";
		return str;
	}
	
	public static string GetGroupName(int value)
	{
		return groupName.ContainsKey(value) ? groupName[value] : string.Empty;
	}
	
	public static string GetBattleCommandName(int value)
	{
		return battleCommandName.ContainsKey(value) ? battleCommandName[value] : string.Empty;
	}
	
	public static string GetBattleTacticsName(int value)
	{
		return battleTacticsName.ContainsKey(value) ? battleTacticsName[value] : string.Empty;
	}
	
	public static string GetBattleTacticsSpriteName(int value)
	{
		// Value 1 selects the off sprite, and any other value selects the on sprite.
		return value == 1 ? "battle_auto_sp_off_btn" : "battle_auto_sp_on_btn";
	}

	/// <summary>
	/// Inactive is checked first, so an inactive command is grey even when selected. Active
	/// selected commands are yellow, and the rest are plain.
	/// </summary>
	public static string GetBattleCommandName(int value, int selected, bool isActive)
	{
		if(!isActive)
		{
			return "[333333]" + GetBattleCommandName(value) + "[-]";
		}
		else if (value == selected)
		{
			return "[FFFF00]" + GetBattleCommandName(value) + "[-]";
		}
		
		return GetBattleCommandName(value);
	}	
	
	public static string GetMailRewardDisplayName(int type, int id, int value)
	{

		//アイテム
		if (type == 1) 
		{
			// The id must exist in the item master, because the found item is dereferenced
			// directly; the same holds for units below.
			var item = MasterItemModel.Find(x => x.id == id);
			return item.name + "×" + value;
		}
		//ゴールド
		else if (type == 2) 
		{
			// Example: value 500 gives "500G".
			return value + "G";
		}
		//魔王石
		else if (type == 3) 
		{
			return "魔王石" + value + "個";
		}
		//ユニット
		else if (type == 5) 
		{
			var unit = MasterUnitModel.Find(x => x.id == id);
			return unit.name;
		}
		
		// Types other than 1, 2, 3 and 5 return an empty string.
		return string.Empty;
	}
	
	public static string GetDisplayAddValue(int value)
	{
		if (value > 0)
		{
			// Example: 5 gives a green "+5" and -3 gives a red "-3", with the minus sign coming
			// from the int itself. 0 gives an uncolored "±0".
			return "[00FF00]" + "+" + value + "[-]";
		}
		else if (value < 0)
		{
			return "[FF0000]" + value + "[-]";
		}

		return "±0";
	}

	public static string GetDisplayAddValue(int value, int diff_value)
	{
		// Shows the difference value - diff_value; for example, 12 against 10 gives a green "+2".
		return GetDisplayAddValue(value - diff_value);
	}
}
