/*
 * Builds a challenge battle from arena troop strings. A comma-separated list holds one entry per
 * phase, and each entry lists enemy ids joined by underscores. Init either loads a saved battle,
 * or resets and configures a new one, creating player units before enemies and then saving. The
 * helper selection is cleared in both cases.
 */
using System.Collections.Generic;

public class GameBattleInitChallenge : BaseGameBattleInit
{
	public List<string> araneTroopsChallenge {
		get {
			List<string> list = new List<string> ();
			string[] array = UserModel.myUser.arenaTroops.Split (new char[] {
				','
			});
			foreach (string text in array) {
				list.Add (text);
			}
			return list;
		}
	}

	public List<MasterEnemyModel> arenaTroopChallenge {
		get {
			List<MasterEnemyModel> list = new List<MasterEnemyModel> ();
			// Phase is 1-based, so phase 1 reads entry 0. An entry such as "12_12_30" yields three
			// lookups, one per id, in that order.
			string[] troopIds = base.araneTroops [BaseGameBattle.phase - 1].Split (new char[] {
				'_'
			});
			for (int i = 0; i < troopIds.Length; i++) {
				string troop_str = troopIds [i];
				list.Add (MasterEnemyModel.Find ((MasterEnemyModel x) => x.id.ToString () == troop_str));
			}
			return list;
		}
	}

	// 敵は腕試しの兵団から
	protected override List<MasterEnemyModel> troop {
		get { return this.arenaTroopChallenge; }
	}

	public override void Init ()
	{
		if (BaseGameBattle.CheckInit ()) {
			BaseGameBattle.Load ();
		} else {
			BaseGameBattle.Reset ();
			BaseGameBattle.battleMode = 11;
			BaseGameBattle.phaseMax = this.araneTroopsChallenge.Count;
			BaseGameBattle.battleBg = "bg_30";
			BaseGameBattle.battleToken = "sample";
			BaseGameBattle.bgm = 17;
			BaseGameBattle.bossBgm = 16;
			BaseGameBattle.turnMax = 0;
			this.GenerateNormalPlayerUnit ();
			this.GenerateEnemyUnits ();
			BaseGameBattle.Save ();
		}
		GameUnitModel.ResetHelper ();
		GameValue.selectHelper = -1;
	}
}
