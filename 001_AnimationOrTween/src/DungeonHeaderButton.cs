/*
 * Header button that, when tapped, stores the selected world's event id and then starts the home
 * order data load with argument 0.
 */
using UnityEngine;

public class DungeonHeaderButton : CommonAction
{
	MasterWorldModel masterWorld { get { return MasterWorldModel.Find((x) => x.id == GameValue.selectWorld); } }

	void Start()
	{
		GameView.UpdateButtonAction(this.gameObject, new GameCore.Callback(OnPush), 1);
	}

	public void OnPush()
	{
		GameValue.selectMasterEventId = masterWorld.masterEvent.id;

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().OrderDataLoad(0));
	}
}
