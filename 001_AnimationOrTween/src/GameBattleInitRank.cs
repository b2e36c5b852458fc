/// <summary>
/// Sets up a single-phase rank battle against the selected rival unless a saved battle exists, in
/// which case that battle is loaded. The turn limit comes from master data. The lead side is
/// random: Range(0,100) returns 0–99, and values of 50 or more give 1. The rival's name and level
/// are shown, player units are created first, and then one enemy unit is built per entry of the
/// rival's arena unit list, numbered from 1.
/// </summary>
public class GameBattleInitRank : BaseGameBattleInit
{
	public override void Init ()
	{
		if (BaseGameBattle.CheckInit ()) {
			BaseGameBattle.Load ();
		} else {
			BaseGameBattle.Reset ();
			BaseGameBattle.battleMode = 2;
			BaseGameBattle.phaseMax = 1;
			BaseGameBattle.battleBg = "bg_30";
			BaseGameBattle.battleToken = "sample";
			BaseGameBattle.bgm = 17;
			BaseGameBattle.bossBgm = 17;
			BaseGameBattle.turnMax = MasterDefineModel.GetRankBattleEndTurn ();
			BaseGameBattle.rankBattleLead = ((UnityEngine.Random.Range (0, 100) >= 50) ? 1 : 0);
			BaseGameBattle.enemyDisplayName = GameValue.selectRival.GetString ("user_name");
			BaseGameBattle.enemyDisplayRank = "プレイヤーランク：" + GameValue.selectRival.GetInt ("lv");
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
		foreach (object current in GameValue.selectRival.GetList("user_arena_unit_list")) {
			GameUnitModel gameUnitModel = new GameUnitModel (current);
			GameBattleUnit gameBattleUnit = new GameBattleUnit (gameUnitModel, num, true, true, true);
			num++;
		}
	}
}
