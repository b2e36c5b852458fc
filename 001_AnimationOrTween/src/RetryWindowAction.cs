/*
 * Shows the server communication error dialog and replays the failed request when the player
 * presses retry. GameRetry.retryStatus picks the controller coroutine to restart, and the other
 * GameRetry fields supply its arguments, so those fields must be filled before Create. Once the
 * replay has started, GameRetry is reset and the window closes. When the status is WakeStart the
 * window is in single mode and its NG label also reads リトライ; ActionNG always starts the title
 * transition.
 */
using UnityEngine;


public class RetryWindowAction : CommonWindowAction 
{
	
	public static GameObject Create(int depth, string detail = "")
	{
		var obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		obj.AddComponent<RetryWindowAction>();
		obj.GetComponent<RetryWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<RetryWindowAction>().Init(detail);
		obj.GetComponent<RetryWindowAction>().UpdateUI();
		obj.GetComponent<RetryWindowAction>().PlayWindow();
		return obj;
	}

	/// <summary>
	/// Extra text appended after the standard error message; when it is empty, nothing is added.
	/// </summary>
	private string tailDetail = string.Empty;

	protected override string title { get { return "サーバー通信エラー"; } }
	/// <summary>
	/// E.g. with tailDetail "X" the message ends with two line breaks and then X; by default it
	/// stops at the standard note.
	/// </summary>
	protected override string detail { get { return "[FF0000]通信に失敗しました[-]\n\n※接続ができない場合、時間をおいてから確認してください。" + (tailDetail == string.Empty ? string.Empty : "\n\n" + tailDetail); } }
	
	protected override string buttonTextOK { get { return "リトライ"; } }
	protected override string buttonTextNG {
		get {
			// Under WakeStart the NG button also reads リトライ, in step with the single mode that
			// UpdateUI turns on.
			if (GameRetry.retryStatus ==  GameRetry.RetryStatus.WakeStart)
				return "リトライ";
			return "タイトルへ"; 
		} 
	}
	
	public void UpdateUI()
	{
		// Single mode is used only for the WakeStart status.
		if (GameRetry.retryStatus ==  GameRetry.RetryStatus.WakeStart) {
			SingleMode ();
		}
	}
	
	public void Init(string detail)
	{
		// Stores the extra text before the base Init runs.
		tailDetail = detail;
		Init (); 
	}

	
	public override void ActionOK()
	{
		// Each retry status maps to one controller coroutine. A status with no branch here starts
		// nothing but still resets GameRetry and closes the window.
		if(GameRetry.retryStatus == GameRetry.RetryStatus.LoadMedal)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadMedal());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.TradeExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().TradeExecute(GameRetry.trade, GameRetry.count));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.LoadRivals)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadRivals(GameRetry.rank));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.LoadRival)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().LoadRival(GameRetry.rank));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.RankBattle)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankBattle());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.RankUpBattle)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpBattle());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.RankUpBattleConfirm)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpBattleInfo());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoopDataLoad)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(1));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(GameRetry.masterQuest));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleReserveRevive)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ReserveRevive());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleRevive)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Revive());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.BattleResult)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(GameRetry.type));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoinShopDataLoad)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoinDataLoad)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CoinExecutePhase2)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().ExecutePhase2(GameRetry.masterStone, false));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.ComposeExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Execute());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CrystalExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Execute(GameRetry.userUnit));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CrystalEquip)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrystalController>().Equip(GameRetry.userUnit, GameRetry.crystal));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.DungeonEnd)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.EquipExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().Execute(GameRetry.userUnit, GameRetry.equips));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.EvolutionExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Execute());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.HomeOrderDataLoad)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().OrderDataLoad(GameRetry.type));
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.WorldHelper)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Helper());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.WorldExecute)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Execute());
		}
		else if(GameRetry.retryStatus == GameRetry.RetryStatus.CasinoDataLoad)
		{
			// A type of 1 retries the medal trade; any other type retries the chip trade.
			if(GameRetry.type == 1)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoMedalTrade());
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoChipTrade());
			}
		}
		// The arguments above have already been read from GameRetry when the coroutine was
		// started, before this reset clears it.
		GameRetry.Reset();
		Destroy (gameObject);
	}
	public override void ActionNG() {
		if (GameRetry.retryStatus ==  GameRetry.RetryStatus.WakeStart) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
		}
		// The base NG handling runs after the title transition has started.
		base.ActionNG();
	}
}
