// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject. Plain: there is no Android runtime here, so a call only logs
// (once per class and method) and answers the default value (but the device's API level, SDK_INT); a Java object asked for is a blank AndroidJavaObject of this kind.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly HashSet<string> logged = new HashSet<string>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		T Answer<T>(string kind, string member)
		{
			string key = className + "." + member;
			if (logged.Add(key)) Debug.Log("AndroidJava " + kind + " " + key + ": no Android runtime here, the default answers");
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Answer<object>("call", methodName); }

		public T Call<T>(string methodName, params object[] args) { return Answer<T>("call", methodName); }

		public void CallStatic(string methodName, params object[] args) { Answer<object>("static call", methodName); }

		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>("static call", methodName); }

		public T GetStatic<T>(string fieldName)
		{
			// the device's API level: $UNITY_ANDROID_SDK_INT, else a current one
			if (className == "android.os.Build$VERSION" && fieldName == "SDK_INT") {
				int level;
				return (T)(object)(int.TryParse(Environment.GetEnvironmentVariable("UNITY_ANDROID_SDK_INT"), out level) ? level : 36);
			}
			return Answer<T>("static field", fieldName);
		}

		public void Dispose() { }
	}
}
