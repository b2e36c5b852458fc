/*
 * Reads the player's quest drop records for money, units and items and turns them into per-member
 * drop lookups and running lists of what has been earned so far. Each record is a comma-separated
 * list with one entry per floor (battle phase), and each entry holds underscore-separated slots,
 * one per enemy party member. Each list property re-reads and re-splits the user string on every
 * access. The running lists count every non-zero slot on floors before BaseGameBattle.phase, plus
 * the slots on the current floor whose enemy with the matching partyMember is dead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameBattleDrops
{
	public GameBattleDrops ()
	{
	}

	//お金
	//階ごとのお金一覧 0_0_0_0,0_0_0_0,...
	//未取得で配置済みのお金一覧 1000_0_0_0

	public static List<string> dropMoneys {
		// Returns one string per floor in stored order; an empty questMoneys gives a single empty
		// entry.
		get {
			List<string> list = new List<string> ();
			string[] arr = UserModel.myUser.questMoneys.Split (',');
			foreach (string value in arr) {
				list.Add (value);
			}
			return list;
		}
	}

	public static List<int> nowDropMoneys {
		get {
			List<int> list = new List<int> ();
			// Phase is 1-based, so below 1 nothing has been earned yet.
			if (BaseGameBattle.phase < 1) {
				return list;
			}
			// Cleared floors are indices 0 to phase-2, and each of their non-zero slots counts
			// without checking any unit.
			int counter = BaseGameBattle.phase - 1;
			for (int i = 0; i < counter; i++) {
				if (dropMoneys.Count <= i) {
					continue;
				}
				string[] arr = dropMoneys [i].Split ('_');
				foreach (string str in arr) {
					if (str == "0") {
						continue;
					}
					list.Add (int.Parse (str));
				}
			}
			
			// On the current floor a slot counts only once its enemy is dead, and slot n (from 1)
			// maps to the enemy with partyMember n. Example: at phase 2 with
			// "100_0_0_0,0_50_0_20", 100 is added, then 50 if enemy 2 is dead and 20 if enemy 4 is
			// dead.
			if (BaseGameBattle.phase <= BaseGameBattle.phaseMax) {
				int index = BaseGameBattle.phase - 1;
				string[] arr = dropMoneys [index].Split ('_');
				int member = 1;
				foreach (string str in arr) {
					if (str != "0" && str != string.Empty) {
						GameBattleUnit unit = BaseGameBattle.units.Find (x => x.isEnemy && x.partyMember == member);
						if (unit != null && unit.isDead) {
							list.Add (int.Parse (str));
						}
					}
					member += 1;
				}
			}
			
			return list;
		}
	}

	/// <summary>
	/// Returns the current floor's money slot for a 1-based member, or 0 outside a normal battle or
	/// when the phase has no entry. Example: member 3 reads the third underscore field.
	/// </summary>
	public static int GetDropMoney(int member) {
		if (!BaseGameBattle.isNormalBattle) {
			return 0;
		}
		int index = BaseGameBattle.phase - 1;
		int memberIndex = member - 1;
		if (dropMoneys.Count <= index || index < 0) {
			return 0;
		}
		string str = dropMoneys[index];
		string[] arr = str.Split('_');
		return int.Parse(arr[memberIndex]);
	}
	
	//ユニット
	//階ごとのユニット一覧 1:0:1000_2:0:0_0_0_0,0_0_0_0,0_0_0_0,...　1-master_unit_id:level:exp
	//未取得で配置済みのユニット一覧 1:0:0_0_0_0 1-master_unit_id:level:exp
	
	public static MasterUnitModel GetDropUnit(int member) {
		// Returns null outside a normal battle or when the current phase has no entry.
		if (!BaseGameBattle.isNormalBattle) {
			return null;
		}
		int index = BaseGameBattle.phase - 1;
		int memberIndex = member - 1;
		if (dropUnits.Count <= index || index < 0) {
			return null;
		}
		string str = dropUnits[index];
		string[] arr = str.Split('_');
		// A unit slot is id:level:exp, and only the id before the first colon is used. "0" means
		// no drop, and MasterUnitModel is matched by comparing its id as a string.
		string troop_str = arr[memberIndex].Split(':')[0];
		if (troop_str == "0") {
			return null;
		}
		return MasterUnitModel.Find (x => x.id.ToString() == troop_str);
	}

	//アイテム
	//階ごとのアイテム一覧 0_0_0_0,0_0_0_0,0_0_0_0,...
	//未取得で配置済みのアイテム一覧 1000_0_0_0
	
	public static MasterItemModel GetDropItem(int member) {
		// Same lookup as GetDropUnit, over questItems and MasterItemModel.
		if (!BaseGameBattle.isNormalBattle) {
			return null;
		}
		int index = BaseGameBattle.phase - 1;
		int memberIndex = member - 1;
		if (dropItems.Count <= index || index < 0) {
			return null;
		}
		string str = dropItems[index];
		string[] arr = str.Split('_');
		string troop_str = arr[memberIndex].Split(':')[0];
		if (troop_str == "0") {
			return null;
		}
		return MasterItemModel.Find (x => x.id.ToString() == troop_str);
	}

	/// <summary>
	/// Same per-floor split as dropMoneys, over questUnits.
	/// </summary>
	public static List<string> dropUnits {
		get {
			List<string> list = new List<string> ();
			string[] arr = UserModel.myUser.questUnits.Split (',');
			foreach (string value in arr) {
				list.Add (value);
			}
			return list;
		}
	}

	/// <summary>
	/// Same cleared-floor and current-floor rules as nowDropMoneys, but each dropping slot's id is
	/// resolved to a MasterUnitModel entry.
	/// </summary>
	public static List<MasterUnitModel> nowDropUnits {
		get {
			List<MasterUnitModel> list = new List<MasterUnitModel> ();
			if (BaseGameBattle.phase < 1) {
				return list;
			}
			int counter = BaseGameBattle.phase - 1;
			for (int i = 0; i < counter; i++) {
				if (dropUnits.Count <= i) {
					continue;
				}
				string[] arr = dropUnits [i].Split ('_');
				foreach (string str in arr) {
					string master_unit_id = str.Split(':')[0];
					if (master_unit_id == "0") {
						continue;
					}
					list.Add (MasterUnitModel.Find(x => x.id.ToString() == master_unit_id));
				}
			}
			
			if (BaseGameBattle.phase <= BaseGameBattle.phaseMax) {
				int index = BaseGameBattle.phase - 1;
				string[] arr = dropUnits [index].Split ('_');
				int member = 1;
				foreach (string str in arr) {
					string master_unit_id = str.Split(':')[0];
					if (master_unit_id != "0" && master_unit_id != string.Empty) {
						GameBattleUnit unit = BaseGameBattle.units.Find (x => x.isEnemy && x.partyMember == member);
						if (unit != null && unit.isDead) {
							list.Add (MasterUnitModel.Find(x => x.id.ToString() == master_unit_id));
						}
					}
					
					member += 1;
				}
			}
			
			return list;
		}
	}
	
	//アイテム
	//階ごとのアイテム一覧 0_0_0_0,0_0_0_0,0_0_0_0,...
	//未取得で配置済みのアイテム一覧 1000_0_0_0
	
	public static List<string> dropItems {
		// Same per-floor split as dropMoneys, over questItems.
		get {
			List<string> list = new List<string> ();
			string[] arr = UserModel.myUser.questItems.Split (',');
			foreach (string value in arr) {
				list.Add (value);
			}
			return list;
		}
	}
	
	/// <summary>
	/// Same rules as nowDropUnits, but items come back as the raw slot strings, keeping any text
	/// after the id's colon.
	/// </summary>
	public static List<string> nowDropItems {
		get {
			List<string> list = new List<string> ();
			if (BaseGameBattle.phase < 1) {
				return list;
			}
			int counter = BaseGameBattle.phase - 1;
			for (int i = 0; i < counter; i++) {
				if (dropItems.Count <= i) {
					continue;
				}
				string[] arr = dropItems [i].Split ('_');
				foreach (string str in arr) {
					string master_item_id = str.Split(':')[0];
					if (master_item_id == "0") {
						continue;
					}
					list.Add (str);
				}
			}
			
			if (BaseGameBattle.phase <= BaseGameBattle.phaseMax) {
				int index = BaseGameBattle.phase - 1;
				string[] arr = dropItems [index].Split ('_');
				int member = 1;
				foreach (string str in arr) {
					string master_item_id = str.Split(':')[0];
					if (master_item_id != "0" && master_item_id != string.Empty) {
						GameBattleUnit unit = BaseGameBattle.units.Find (x => x.isEnemy && x.partyMember == member);
						if (unit != null && unit.isDead) {
							list.Add (str);
						}
					}
					
					member += 1;
				}
			}
			
			return list;
		}
	}
}
