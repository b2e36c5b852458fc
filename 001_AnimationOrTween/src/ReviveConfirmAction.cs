/*
 * Asks for final confirmation before a battle revive that costs 魔王石, and shows the cost from
 * master data. OK reserves the revive on the battle controller, and NG calls ConfirmRevive; both
 * close the window.
 */
using UnityEngine;


public class ReviveConfirmAction : CommonWindowAction 
{
	public static GameObject Create(int depth)
	{
		var obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		obj.AddComponent<ReviveConfirmAction>();
		obj.GetComponent<ReviveConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<ReviveConfirmAction>().Init();
		obj.GetComponent<ReviveConfirmAction>().UpdateUI();
		obj.GetComponent<ReviveConfirmAction>().PlayWindow();
		return obj;
	}

	protected override string title { get { return "復活確認"; } }
	
	protected override string detail { 
		get {
			// Read from the CONSUME_REVIVE_BATTLE master value on every access.
			int consume = MasterDefineModel.GetValueToInt("CONSUME_REVIVE_BATTLE");
			return "[FFFF00]魔王石" + consume + "[-]を使って復活します。\n\nよろしいでしょうか？";
		}
	}
	
	protected override string buttonTextOK { get { return "復活する"; } }
	protected override string buttonTextNG { get { return "復活しない"; } }
	
	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ReserveRevive());
		Destroy (gameObject);
	}
	public override void ActionNG() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().ConfirmRevive());
		Destroy (gameObject);
	}
	
	public void UpdateUI()
	{
	}
}
