// Stand-in for the Unity engine: UnityEngine.Behaviour, a component that can be enabled or disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				bool before = isActiveAndEnabled;
				isEnabled = value;
				if (before != isActiveAndEnabled) Engine.EnabledChanged(this, value);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && gameObjectRef != null && gameObjectRef.activeInHierarchy; } }
	}
}
