using UnityEngine;

// ServerScene with the stand-in's user logged in and the title's chain after it stopped, so a test's flow runs alone.
public abstract class UserScene : ServerScene
{
	protected UserScene()
	{
		GameValue.allMasterDataLoadEnd = false;
		LoadUser();
		// MasterData then starts UserController.Login; stop it there and clear what it left
		Engine.Run(3000, () => GameValue.allMasterDataLoadEnd);
		GameCore.instance.StopAllCoroutines();
		Engine.Run(3000, () => Sent("user/check_total_login") != null);
		lock (server.Requests) server.Requests.Clear();
		CustomGameObject.AllClearChild(GameCore.instance.Main);
		Engine.Step();
	}

	/// <summary>The window or screen of that name the flow left in Main.</summary>
	protected static GameObject InMain(string name)
	{
		return CustomGameObject.FindChild(GameCore.instance.Main, name);
	}
}
