/*
 * Header button that, once started, switches to the event world list on each tap.
 */
using UnityEngine;

public class WorldEventHeaderButton : CommonAction {
	private void Start()
	{
        GameView.UpdateButtonAction (this.gameObject, new GameCore.Callback(OnPush), 1);
	}
	
	public void OnPush()
	{
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().EventWorld());
	}
}
