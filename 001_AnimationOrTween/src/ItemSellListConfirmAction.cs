/*
 * Asks the player to confirm selling the items chosen on the sell page, showing their total gold
 * from ItemSellPageAction.instance in the warning panel. OK starts TownController.SellListExecute
 * and then runs the base ActionNG handling, the same as the cancel button.
 */
using UnityEngine;

public class ItemSellListConfirmAction : CommonWindowAction
{
	
	public static GameObject Create(int depth)
	{
		var window = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		var action = window.AddComponent<ItemSellListConfirmAction>();
		action.MainPanel.GetComponent<UIPanel>().depth = depth+1;
		action.Init();
		action.UpdateUI();
		action.PlayWindow();
		return window;
	}
	
	protected override string title
	{
		get { return "売却確認"; }
	}
	
	/// <summary>
	/// The total is read each time the text is requested, so it follows the sell page's current
	/// selection.
	/// </summary>
	protected override string detail { get { return string.Empty + ItemSellPageAction.instance.totalSell + "Gで売却します。\nよろしいでしょうか？\n[FFFF00]※複数所持している道具はまとめて売却されます[-]"; } }
	protected override string buttonTextOK { get { return "売却する"; } }
	protected override string buttonTextNG { get { return "売却しない"; } }

	public void UpdateUI()
	{
		
	}

	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().SellListExecute());
		base.ActionNG();
	}
	public override void ActionNG()
	{
		base.ActionNG();
	}
}
