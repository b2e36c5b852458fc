/*
 * Header button that, once started, moves to dungeon confirmation with GameValue.selectHelper
 * reset to -1.
 */
using UnityEngine;

public class HelperHeaderButton : CommonAction {
	private void Start()
	{
        GameView.UpdateButtonAction (this.gameObject, new GameCore.Callback(OnPush), 1);
	}
	
	public void OnPush()
	{
        GameValue.selectHelper = -1;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonConfirm());
	}
}
