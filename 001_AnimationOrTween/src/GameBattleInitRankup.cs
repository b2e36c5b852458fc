/*
 * Sets up a single-phase rank-up battle. Unless a saved battle is loaded, it resets, configures
 * the battle, creates player units and then enemies from the inherited arenaTroop list, and saves.
 * The helper selection is cleared either way.
 */
using System.Collections.Generic;

public class GameBattleInitRankup : BaseGameBattleInit
{
	public override void Init ()
	{
		if (BaseGameBattle.CheckInit ()) {
			BaseGameBattle.Load ();
		} else {
			BaseGameBattle.Reset ();
			BaseGameBattle.battleMode = 3;
			BaseGameBattle.phaseMax = 1;
			BaseGameBattle.battleBg = "bg_30";
			BaseGameBattle.battleToken = "sample";
			BaseGameBattle.bgm = 18;
			BaseGameBattle.bossBgm = 18;
			BaseGameBattle.turnMax = 0;
			this.GenerateNormalPlayerUnit ();
			this.GenerateEnemyUnits ();
			BaseGameBattle.Save ();
		}
		GameUnitModel.ResetHelper ();
		GameValue.selectHelper = -1;
	}

	public override void GenerateEnemyUnits ()
	{
		this.GenerateEnemyUnit ();
		BaseGameBattle.Save ();
	}

	protected override void GenerateEnemyUnit ()
	{
		int num = 1;
		List<int> list = new List<int> ();
		foreach (MasterEnemyModel current in base.arenaTroop) {
			// The third argument numbers repeats of an id, so ids 4,4,9 give 1,2,1.
			new GameBattleUnit (current, num, list.FindAll ((int id) => id == current.id).Count + 1, true);
			num++;
			list.Add (current.id);
		}
	}
}
