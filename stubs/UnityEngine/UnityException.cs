// Stand-in for the Unity engine: UnityEngine.UnityException.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() : base("A Unity Runtime error occurred!") { }
	}
}
