// Stand-in for the Unity engine: UnityEngine.AndroidJavaClass, a Java class (plain: no Android runtime here, see AndroidJavaObject).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
