// Stand-in for the Unity engine: UnityEngine.Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } }

		public Transform transform { get { return gameObjectRef.transform; } }

		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }

		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }

		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }

		public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }

		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }

		/// <summary>
		/// Any string is compared here, while Unity logs an error when the tag is not defined in
		/// the project.
		/// </summary>
		public bool CompareTag(string tag) { return gameObjectRef.tag == tag; }
	}
}
