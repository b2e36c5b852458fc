// The start's scene with the stand-in's user logged in and the title's own flow after the login
// stopped, so only the shop, coin shop and casino flows a test starts run.
public abstract class ShopScene : ServerScene
{
	protected ShopScene()
	{
		LoadUser();
		GameCore.instance.StopAllCoroutines();
		server.Requests.Clear();
	}

	/// <summary>The screen or window of type T the flow left in Main, or null.</summary>
	protected static T Shown<T>() where T : UnityEngine.Component
	{
		return GameCore.instance.Main.GetComponentInChildren<T>();
	}
}
