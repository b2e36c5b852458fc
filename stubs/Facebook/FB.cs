// Stand-in for the Facebook SDK: Facebook.Unity.FB (Init, IsInitialized, ActivateApp); a sign-in service, plain: it logs and reports itself initialised.
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			IsInitialized = true;
			Debug.Log("FB.Init (stand-in)");
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
			Debug.Log("FB.ActivateApp (stand-in)");
		}
	}
}
