/*
 * Wraps one item master record's JSON and keeps all records in a static list that Set rebuilds
 * from a JSON array and Find/FindAll search. The stat bonuses (HP, MP, attack, magic attack,
 * defence, magic defence, speed) are summed from the equip effect through GetAddEffectValues.
 * Weapon and guard categories also add value or value2, and each total is memoised per effect type
 * in _cache. The display properties turn those bonuses into NGUI colour-tagged text, and the
 * compare variant subtracts the item a unit already wears in the matching slot. Static helpers map
 * an image id to an atlas key and sprite name so a UISprite can show the item's icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterItemModel : CommonSkillModel {

	/// <summary>
	/// Memo of bonus totals keyed by effect type, filled the first time an add* property asks for
	/// that type; nothing in this class removes entries, so a value holds for the lifetime of the
	/// instance.
	/// </summary>
	private Dictionary<int, int> _cache = new Dictionary<int, int>();

	public MasterItemModel(object jsonString)
	{
		this.jsonObject = new JsonObject(jsonString);
	}
	
	#region static method
	
	/// <summary>
	/// Shared table of all items; it starts empty, so Find returns null and FindAll an empty list
	/// until Set has run.
	/// </summary>
	private static List<MasterItemModel> list = new List<MasterItemModel>();
	
	public static MasterItemModel Find(System.Predicate<MasterItemModel> match)
	{
		return list.Find(match);
	}
	
	public static List<MasterItemModel> FindAll(System.Predicate<MasterItemModel> match)
	{
		return list.FindAll(match);
	}
	
	/// <summary>
	/// Discards the previous table and refills it in array order, one model per JSON element;
	/// records from earlier calls are not kept in the table.
	/// </summary>
	public static void Set(object jsonString)
	{
		MasterItemModel.list = new List<MasterItemModel>();
		
		JsonObject jsonObject = new JsonObject(jsonString);
		
		if (jsonObject == null) return;
		
		List<object> list = jsonObject.GetList();
		
		for (int i = 0; i < list.Count; i++)
		{
			MasterItemModel.list.Add(new MasterItemModel(list[i]));
		}
	}
	
	#endregion

	/// <summary>
	/// Base stats read straight from JSON on each access: for weapons value feeds addAtk and value2
	/// feeds addMat, for guards they feed addDef and addMdf.
	/// </summary>
	public int value { get { return this.jsonObject.GetInt("value"); } }
	public int value2 { get { return this.jsonObject.GetInt("value2"); } }

	public int category { get { return this.jsonObject.GetInt("category"); } }
	public int type { get { return this.jsonObject.GetInt("type"); } }
	public int sell { get { return this.jsonObject.GetInt("sell"); } }
	/// <summary>
	/// count reads the max_count key, not a held quantity; haveCount asks UserItemModel for that.
	/// </summary>
	public int count { get { return this.jsonObject.GetInt("max_count"); } }
	public int rare { get { return this.jsonObject.GetInt("rare"); } }
	public int imageId { get { return this.jsonObject.GetInt("image_id"); } }
	
	public bool isWeapon 		{ get { return category == 4; } }
	/// <summary>
	/// Guard covers categories 5 through 8, so a category 8 item is both a guard and an accessory,
	/// and its value and value2 also add to defence and magic defence.
	/// </summary>
	public bool isGuard 		{ get { return category >= 5 && category <= 8; } }
	public bool isAccesary 		{ get { return category == 8; } }
	public bool isApStone 		{ get { return category == 9; } }	// 結晶石
	public bool isUnitUse 		{ get { return category == 99; } }	// ユニットにつける

	/// <summary>
	/// Battle use depends only on whether a battle effect resolves, not on category.
	/// </summary>
	public override bool isBattle 			{ get { return battleEffect != null; } }
	
	public bool isMaterial 				{ get { return category == 10 || category == 11 || category == 2; } }
	public bool isStrengthMaterial 		{ get { return category == 10; } }
	public bool isMakeMaterial  		{ get { return category == 11; } }
	public bool isEvolutionMaterial		{ get { return category == 2; } }

	/// <summary>
	/// Rarity badges apply only to weapons, guards (5 to 8) and the three material categories;
	/// rareSpriteName returns empty for the rest.
	/// </summary>
	public bool isShowRare 				{ get { return isWeapon || isGuard || isMaterial; } }
	
	public int haveCount			{ get { return UserItemModel.GetItemsCount(this.id); } }

	/// <summary>
	/// Builds a one-line bonus summary in the fixed order attack, magic attack, defence, magic
	/// defence, HP, MP, speed. It skips zero stats, separates entries with a full-width space and
	/// tints gains [00FF00] green and losses [FF0000] red. At most three entries fit. Example: atk
	/// 5, mat 3, def 2, hp 10 gives three entries, then HP hits the limit and the text ends in an
	/// ellipsis. With only atk, def and spd non-zero, all three appear with no ellipsis.
	/// </summary>
	public string shortDisplayDetail
	{
		get
		{
			int count = 0;

			string text = string.Empty;

			#region effect

			// ATK
			var atk = addAtk;
			
			// The limit is checked before appending, so the ellipsis takes the place of the fourth
			// entry rather than following it.
			if (atk > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "攻撃 [00FF00]+" + atk + "[-]";
				
				count++;
			}
			else if (atk < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "攻撃 [FF0000]-" + atk + "[-]";
				
				count++;
			}

			// MAT
			var mat = addMat;
			
			if (mat > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "魔攻 [00FF00]+" + mat + "[-]";
				
				count++;
			}
			else if (mat < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "魔攻 [FF0000]-" + mat + "[-]";
				
				count++;
			}

			// DEF
			var def = addDef;
			
			if (def > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "防御 [00FF00]+" + def + "[-]";
				
				count++;
			}
			else if (def < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "防御 [FF0000]-" + def + "[-]";
				
				count++;
			}

			// MDF
			var mdf = addMdf;
			
			if (mdf > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "魔防 [00FF00]+" + mdf + "[-]";
				
				count++;
			}
			else if (mdf < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "魔防 [FF0000]-" + mdf + "[-]";
				
				count++;
			}

			// HP
			var hp = addHp;
			
			if (hp > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "HP [00FF00]+" + hp + "[-]";
				
				count++;
			}
			else if (hp < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "HP [FF0000]-" + hp + "[-]";
				
				count++;
			}
			
			// MP
			var mp = addMp;
			
			if (mp > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "MP [00FF00]+" + mp + "[-]";
				
				count++;
			}
			else if (mp < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "MP [FF0000]-" + mp + "[-]";
				
				count++;
			}

			// SPD
			var spd = addSpd;
			
			if (spd > 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "素早さ [00FF00]+" + spd + "[-]";
				
				count++;
			}
			else if (spd < 0)
			{
				if (count > 2)
				{
					return (text + "…");
				}
				else if (count > 0)
				{
					text += "　";
				}
				
				text += "素早さ [FF0000]-" + spd + "[-]";
				
				count++;
			}

			#endregion

			return text;
		}
	}

	/// <summary>
	/// Same layout as shortDisplayDetail, but each figure is this item's bonus minus the bonus of
	/// the item the unit wears in the slot for this category (categories 4 to 8 map to equip_1 to
	/// equip_5). Losses print the signed difference itself: attack 12 against an equipped 15 shows
	/// -3 in red.
	/// </summary>
	public string shortDisplayDetailForCompare(UserUnitModel unit)
	{
		int count = 0;

		string text = string.Empty;

		MasterItemModel equipItem = null;

		if (this.category == 4)			equipItem = unit.equip_1;
		else if (this.category == 5)	equipItem = unit.equip_2;
		else if (this.category == 6)	equipItem = unit.equip_3;
		else if (this.category == 7)	equipItem = unit.equip_4;
		else if (this.category == 8)	equipItem = unit.equip_5;

		// Other categories, or an empty slot, fall back to the absolute summary, so the text then
		// shows plain bonuses rather than differences.
		if (equipItem == null)			return shortDisplayDetail;
		
		#region effect

		// ATK
		var atk = addAtk - equipItem.addAtk;
		
		if (atk > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "攻撃 [00FF00]+" + atk + "[-]";
			
			count++;
		}
		else if (atk < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "攻撃 [FF0000]" + atk + "[-]";
			
			count++;
		}
		
		// MAT
		var mat = addMat - equipItem.addMat;
		
		if (mat > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "魔攻 [00FF00]+" + mat + "[-]";
			
			count++;
		}
		else if (mat < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "魔攻 [FF0000]" + mat + "[-]";
			
			count++;
		}
		
		// DEF
		var def = addDef - equipItem.addDef;
		
		if (def > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "防御 [00FF00]+" + def + "[-]";
			
			count++;
		}
		else if (def < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "防御 [FF0000]" + def + "[-]";
			
			count++;
		}
		
		// MDF
		var mdf = addMdf - equipItem.addMdf;
		
		if (mdf > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "魔防 [00FF00]+" + mdf + "[-]";
			
			count++;
		}
		else if (mdf < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "魔防 [FF0000]" + mdf + "[-]";
			
			count++;
		}
		
		// HP
		var hp = addHp - equipItem.addHp;
		
		if (hp > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "HP [00FF00]+" + hp + "[-]";
			
			count++;
		}
		else if (hp < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "HP [FF0000]" + hp + "[-]";
			
			count++;
		}
		
		// MP
		var mp = addMp - equipItem.addMp;
		
		if (mp > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "MP [00FF00]+" + mp + "[-]";
			
			count++;
		}
		else if (mp < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "MP [FF0000]" + mp + "[-]";
			
			count++;
		}
		
		// SPD
		var spd = addSpd - equipItem.addSpd;
		
		if (spd > 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "素早さ [00FF00]+" + spd + "[-]";
			
			count++;
		}
		else if (spd < 0)
		{
			if (count > 2)
			{
				return (text + "…");
			}
			else if (count > 0)
			{
				text += "　";
			}
			
			text += "素早さ [FF0000]" + spd + "[-]";
			
			count++;
		}

		#endregion

		return text;
	}

	/// <summary>
	/// Full description with no entry limit: the same seven stat entries, then GameWord's wording
	/// of battle, equip and field effects when their conditions hold. Stat entries from the sixth
	/// on get a backslash-n sequence after the separator; the effect loops add only the separator.
	/// </summary>
	public string longDisplayDetail
	{
		get
		{
			int count = 0;
			
			string text = string.Empty;

			#region effect
			
			// ATK
			var atk = addAtk;
			
			if (atk > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "攻撃 [00FF00]+" + atk + "[-]";
				
				count++;
			}
			else if (atk < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "攻撃 [FF0000]-" + atk + "[-]";
				
				count++;
			}
			
			// MAT
			var mat = addMat;
			
			if (mat > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "魔攻 [00FF00]+" + mat + "[-]";
				
				count++;
			}
			else if (mat < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "魔攻 [FF0000]-" + mat + "[-]";
				
				count++;
			}
			
			// DEF
			var def = addDef;
			
			if (def > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "防御 [00FF00]+" + def + "[-]";
				
				count++;
			}
			else if (def < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "防御 [FF0000]-" + def + "[-]";
				
				count++;
			}
			
			// MDF
			var mdf = addMdf;
			
			if (mdf > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "魔防 [00FF00]+" + mdf + "[-]";
				
				count++;
			}
			else if (mdf < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "魔防 [FF0000]-" + mdf + "[-]";
				
				count++;
			}
			
			// HP
			var hp = addHp;
			
			if (hp > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "HP [00FF00]+" + hp + "[-]";
				
				count++;
			}
			else if (hp < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "HP [FF0000]-" + hp + "[-]";
				
				count++;
			}
			
			// MP
			var mp = addMp;
			
			if (mp > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "MP [00FF00]+" + mp + "[-]";
				
				count++;
			}
			else if (mp < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "MP [FF0000]-" + mp + "[-]";
				
				count++;
			}
			
			// SPD
			var spd = addSpd;
			
			if (spd > 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "素早さ [00FF00]+" + spd + "[-]";
				
				count++;
			}
			else if (spd < 0)
			{
				if (count > 0) 	text += "　";
				if (count > 4)	text += "\\n";
				
				text += "素早さ [FF0000]-" + spd + "[-]";
				
				count++;
			}

			#endregion

			// 戦闘効果
			if (type <= 2 && this.battleEffectId > 0)
			{
				// Battle effects are listed only for type 2 or below with a positive
				// battleEffectId; count keeps rising, so separators continue on from the stat
				// entries.
				var addEffectList = this.battleEffect.addEffect;

				foreach (var effect in addEffectList)
				{
					if (count > 0) text += "　";

					text += GameWord.GetEffectStatusDetail(effect);

					count++;
				}

			}

			// 装備効果
			if (type >= 4 && type <= 26 && this.equipEffectId > 0)
			{
				// Equip effects are listed for types 4 through 26 with a positive equipEffectId.
				var addEffectList = this.equipEffect.addEffect;

				foreach (var effect in addEffectList)
				{
					// Effect codes 201 through 207 are skipped here, so only the remaining equip
					// effects are worded.
					if (effect.effect == 201 || effect.effect == 206 || effect.effect == 203 || effect.effect == 207 || effect.effect == 204 || effect.effect == 205 || effect.effect == 202) continue;

					if (count > 0) text += "　";

					text += GameWord.GetEffectStatusDetail(effect);

					count++;
				}

			}

			// フィールド効果
			if (category == 99 && fieldEffectId > 0)
			{
				// Field effects appear only for category 99 items with a positive fieldEffectId.
				var addEffectList = this.fieldEffect.addEffect;

				foreach (var effect in addEffectList)
				{
					if (count > 0) text += "　";

					text += GameWord.GetEffectStatusDetail(effect);

					count++;
				}
			}

			if (text == string.Empty)
			{
				text = string.Empty;
			}

			return text;
		}
	}

	/// <summary>
	/// Maps rare 1 to 6 onto rank_d up to rank_ss; any other rare value, or an item outside
	/// isShowRare, gives an empty name.
	/// </summary>
	public string rareSpriteName
	{
		get
		{
			string value = string.Empty;
			
			if (isShowRare == false) 	return value;
			
			if (this.rare == 6)			value = "rank_ss";
			else if (this.rare == 5)	value = "rank_s";
			else if (this.rare == 4)	value = "rank_a";
			else if (this.rare == 3)	value = "rank_b";
			else if (this.rare == 2)	value = "rank_c";
			else if (this.rare == 1)	value = "rank_d";

			return value;
		}
	}

	/// <summary>
	/// Cached lookup for the stats that have no base-value part (HP, MP, speed). It sums the equip
	/// effect's entries of this type through GetAddEffectValues, or uses 0 when there is no equip
	/// effect, and stores the result under effectType.
	/// </summary>
	private int addEffect(int effectType)
	{
		int value = 0;

		if (_cache.TryGetValue(effectType, out value) == true) return value;
		
		value = (this.equipEffect == null) ? 0	: GetAddEffectValues(effectType);

		_cache.Add(effectType, value);
		
		return value;
	}
	
	public override int addHp
	{
		get
		{
			int effectType = GameValue.effectPassiveHp;

			return addEffect(effectType);
		}
	}
	
	public override int addMp
	{
		get
		{
			int effectType = GameValue.effectPassiveMp;
			
			return addEffect(effectType);
		}
	}
	
	/// <summary>
	/// Attack and magic attack add the weapon's value and value2, and defence and magic defence add
	/// the guard's. Each inlines addEffect's cache logic so that the cached figure includes this
	/// base part. Example: a weapon with value 30 and an equip effect adding 5 attack caches 35.
	/// </summary>
	public override int addAtk
	{
		get
		{
			int effectType = GameValue.effectPassiveAtk;

			int value = 0;

			if (_cache.TryGetValue(effectType, out value) == true) return value;

			value = (this.equipEffect == null) ? 0	: GetAddEffectValues(effectType);

			value += (this.isWeapon == false) ? 0	: this.value;

			_cache.Add(effectType, value);

			return value;
		}
	}
	
	public override int addDef
	{
		get
		{
			int effectType = GameValue.effectPassiveDef;
			
			int value = 0;
			
			if (_cache.TryGetValue(effectType, out value) == true) return value;
			
			value = (this.equipEffect == null) ? 0	: GetAddEffectValues(effectType);
			
			value += (this.isGuard == false) ? 0	: this.value;
			
			_cache.Add(effectType, value);
			
			return value;
		}
	}
	
	public override int addSpd
	{
		get
		{
			int effectType = GameValue.effectPassiveSpd;
			
			return addEffect(effectType);
		}
	}
	
	public override int addMat
	{
		get
		{
			int effectType = GameValue.effectPassiveMat;
			
			int value = 0;
			
			if (_cache.TryGetValue(effectType, out value) == true) return value;
			
			value = (this.equipEffect == null) ? 0	: GetAddEffectValues(effectType);
			
			value += (this.isWeapon == false) ? 0	: this.value2;
			
			_cache.Add(effectType, value);
			
			return value;
		}
	}
	
	public override int addMdf 
	{
		get
		{
			int effectType = GameValue.effectPassiveMdf;
			
			int value = 0;
			
			if (_cache.TryGetValue(effectType, out value) == true) return value;
			
			value = (this.equipEffect == null) ? 0	: GetAddEffectValues(effectType);
			
			value += (this.isGuard == false) ? 0	: this.value2;
			
			_cache.Add(effectType, value);
			
			return value;
		}
	}

	/// <summary>
	/// Elements 0 and 1 can be equipped by any user element; above 1 the element must equal
	/// user_element, so element 3 fails for user element 2.
	/// </summary>
	public bool isEnableEquip(int user_element)
	{
		bool isEnable = true;

		if (this.element > 1 && this.element != user_element) {
			isEnable = false;
		}

		return isEnable;
	}

	/// <summary>
	/// Builds the icon name from the item's type, not its id, zero-padded to two digits: type 5
	/// gives item_icon_05, while type 123 gives item_icon_123.
	/// </summary>
	public string ItemIconSpriteName()
	{
		return ItemIconSpriteName(this.type);
	}

	public static string ItemIconSpriteName(int itemId)
	{
		return "item_icon_" + itemId.ToString("D2");
	}

	public UIAtlas CreateAtlas()
	{
		return CreateAtlas(this.imageId);
	}

	public string GetAtlasKey()
	{
		return GetAtlasKey(this.imageId);
	}

	public string ItemIconSpriteName2()
	{
		return this.imageId.ToString();
	}

	/// <summary>
	/// Picks the atlas from imageId and uses imageId itself as the sprite name.
	/// </summary>
	public void ChangeSprite(UISprite sprite)
	{
		if (sprite == null) return;

		sprite.atlas = this.CreateAtlas();
		sprite.spriteName = this.ItemIconSpriteName2();
	}

	public static UIAtlas CreateAtlas(int itemId)
	{
		var atlasKey = GetAtlasKey(itemId);
		return GameCore.instance.CreateUIAtlas(atlasKey, true);
	}

	/// <summary>
	/// Groups ids by hundreds, numbered from 1. The integer division runs before the float cast, so
	/// id 250 gives 250/100 = 2, plus 1, for key item_3; ids 0 to 99 give item_1.
	/// </summary>
	public static string GetAtlasKey(int id)
	{
		return "item_" + (UnityEngine.Mathf.FloorToInt((float)(id / 100)) + 1).ToString();
	}

	/// <summary>
	/// Negative ids and a null atlas leave the sprite unchanged; otherwise the sprite name is the
	/// id as text.
	/// </summary>
	public static void ChangeSprite(UISprite sprite, int itemId)
	{
		if (sprite == null || itemId < 0) return;

		var atlas = CreateAtlas(itemId);
		if (atlas != null)
		{
			sprite.atlas = atlas;
			sprite.spriteName = itemId.ToString();
		}
	}

	/// <summary>
	/// Zero-pads the element to two digits, so element 3 gives unit_zokusei_03.
	/// </summary>
	public string ElementSpriteName()
	{
		return "unit_zokusei_" + this.element.ToString("D2");
	}
}
