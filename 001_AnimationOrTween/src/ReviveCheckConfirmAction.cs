/*
 * Shown after the party is wiped out in battle. It lists the 魔王石 cost of a revive and the player's
 * current count. OK either reserves a revive or opens the coin purchase screen, depending on
 * whether the player can pay. Declining ends the battle through Result with type 2.
 */
using UnityEngine;


public class ReviveCheckConfirmAction : CommonWindowAction 
{
	public static GameObject Create(int depth)
	{
		var obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		obj.AddComponent<ReviveCheckConfirmAction>();
		obj.GetComponent<ReviveCheckConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<ReviveCheckConfirmAction>().Init();
		obj.GetComponent<ReviveCheckConfirmAction>().UpdateUI();
		obj.GetComponent<ReviveCheckConfirmAction>().PlayWindow();
		return obj;
	}

	/// <summary>
	/// Read from master data on every access, so the text and buttons use the current value.
	/// </summary>
	private int consume { get{ return MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE");} } // 復活時の消費魔王石
	private int coin { get{ return UserModel.myUser.gameCoin; } } // 現在の所持魔王石

	protected override string title { get { return "全滅しました"; } }
	
	protected override string detail { 
		get {
			// 説明文
			string str = "魔王石を使用して復活することが可能です。\n復活しますか？\n\n";
			str += "魔王石使用量 [FFFF00] " + consume + " [-]個 \n\n";
			str += "所持魔王石 [00FF00] " + coin + " [-]個 \n";
			// 復活可能回数が指定されている場合
			if(BaseGameBattle.continueMaxCount > 0)
			{
				// E.g. a limit of 3 with 1 revive used shows 2. When a limit is set, the shortage
				// line below is not added even if the coins are short.
				str += " あと[FF0000]" + (BaseGameBattle.continueMaxCount - BaseGameBattle.continueCount) + "[-]回復活できます";
			}
			// 魔王石が足りない場合
			else if(consume > coin)
			{
				str += " [FF0000]魔王石が足りません！[-]";
			}
			return str;
		} 
	}
	protected override string buttonTextOK { get {
			// Uses the same comparison as ActionOK and buttonTextNG, so the labels always match
			// what OK does.
			if (consume <= coin)
				return "復活する";
			return "魔王石購入";	
		} 
	}
	protected override string buttonTextNG { get {
			if (consume <= coin)
				return "復活しない"; 
			return "閉じる";
		} 
	}
	
	public override void Init ()
	{
		base.Init ();
	}
	
	public override void ActionOK()
	{
		if (consume <= coin) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmReserveRevive());
		} else {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().DataLoad());
		}
		Destroy (gameObject);
	}
	public override void ActionNG() {
		// Declining the revive sends the battle to its result with type 2.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(2));
		Destroy (gameObject);
	}
	
	public void UpdateUI()
	{
	}
}
