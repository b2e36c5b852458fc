/*
 * Sets up a co-op battle from the user's coop troop string, which has one comma-separated entry
 * per phase, each naming enemy ids joined by underscores. Init either loads a saved battle, or
 * resets, applies leader skills, generates the first enemy phase and then the player units, and
 * saves. Each later phase comes from calling GenerateEnemyUnits again, which clears the current
 * enemies and advances the phase.
 */
using System.Collections.Generic;

public class GameBattleInitCoop : BaseGameBattleInit
{
	public List<string> coopTroops {
		get {
			List<string> list = new List<string> ();
			string[] array = UserModel.myUser.coopTroops.Split (new char[] {
				','
			});
			foreach (string text in array) {
				list.Add (text);
			}
			return list;
		}
	}

	public List<MasterEnemyModel> coopTroop {
		get {
			List<MasterEnemyModel> list = new List<MasterEnemyModel> ();
			string[] troopIds = this.coopTroops [BaseGameBattle.phase - 1].Split (new char[] {
				'_'
			});
			for (int i = 0; i < troopIds.Length; i++) {
				string troop_str = troopIds [i];
				list.Add (MasterEnemyModel.Find ((MasterEnemyModel x) => x.id.ToString () == troop_str));
			}
			return list;
		}
	}

	public override void GenerateEnemyUnits ()
	{
		foreach (GameBattleUnit current in BaseGameBattle.GetUnitByEnemies()) {
			if (current.reference != null) {
				current.reference.Delete ();
			}
			BaseGameBattle.units.Remove (current);
		}
		// Phase is advanced before generation so that coopTroop reads the entry for the new phase;
		// for example, phase 2 reads index 1.
		BaseGameBattle.phase++;
		this.GenerateEnemyUnit ();
		BaseGameBattle.Save ();
	}

	protected override void GenerateEnemyUnit ()
	{
		int num = 1;
		List<int> list = new List<int> ();
		foreach (MasterEnemyModel current in this.coopTroop) {
			// The second argument is the 1-based slot. The third counts earlier units with the
			// same id plus one, so ids 5,5,7 get slots 1,2,3 and numbers 1,2,1.
			new GameBattleUnit (current, num, list.FindAll ((int id) => id == current.id).Count + 1, true);
			num++;
			list.Add (current.id);
		}
	}

	public override void Init (CoopMasterEventModel coopMasterEvent = null)
	{
		if (BaseGameBattle.CheckInit ()) {
			BaseGameBattle.Load ();
		} else {
			BaseGameBattle.Reset ();
			BaseGameBattle.battleMode = 50;
			BaseGameBattle.phaseMax = this.coopTroops.Count;
			BaseGameBattle.battleBg = ((coopMasterEvent == null) ? "bg_30" : ("bg_" + coopMasterEvent.bg));
			BaseGameBattle.battleToken = "sample";
			BaseGameBattle.bgm = 16;
			BaseGameBattle.bossBgm = 16;
			BaseGameBattle.turn = 1;
			BaseGameBattle.turnMax = 0;
			GameBattle.CalcSetLeaderSkill ();
			this.GenerateEnemyUnits ();
			this.GenerateNormalPlayerUnit ();
			BaseGameBattle.Save ();
		}
		GameUnitModel.ResetHelper ();
		GameValue.selectHelper = -1;
	}
}
