using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The start's scene with the stand-in's user logged in, a party of two, and the masters of a dungeon
// of two sections, an arena and a co-op event, for the tests of the battle jobs.
public abstract class BattleFlowScene : ServerScene
{
	protected BattleFlowScene()
	{
		LoadUser();
		// the download that follows the login is not part of these jobs
		GameCore.instance.StopAllCoroutines();
		BaseGameBattle.BattleDataRefresh();
		GameUnitModel.ResetHelper();
		foreach (string name in new[] { "battle_master.json", "battle_user.json", "battle_flow.json" }) {
			JsonObject data = new JsonObject(ModelTestScene.Data(name));
			GameValue.SetDataForMaster(data);
			GameValue.SetDataForUser(data);
		}
		GameValue.selectParty = 1;
		GameValue.selectHelper = -1;
		lock (server.Requests) server.Requests.Clear();
	}

	protected static T C<T>() where T : Component
	{
		return GameCore.instance.LoadC<T>();
	}

	/// <summary>The forms sent for a scene, oldest first.</summary>
	protected List<Dictionary<string, string>> SentAll(string scene)
	{
		lock (server.Requests) return server.Requests.Where(x => x["scene"] == scene).ToList();
	}

	protected static bool Shown<T>() where T : Component
	{
		return GameCore.instance.Main.GetComponentInChildren<T>(true) != null;
	}
}
