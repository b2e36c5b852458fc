// Stand-in for the Unity engine: the copy made by Object.Instantiate. Fields are copied as Unity serializes them (public or
// [SerializeField], not readonly, no delegates; every field of a stand-in component), references into the copied tree
// pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CloneTree(GameObject src, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var order = new List<GameObject>();
			var root = Make(src, map, order);
			root.name = src.name + "(Clone)";
			foreach (var pair in map) {
				var c = pair.Key as Component;
				if (c != null && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			}
			if (parent != null) root.transform.SetParent(parent, false);
			foreach (var go in order) { go.isAsset = false; Engine.AddToScene(go); }
			foreach (var go in order) foreach (var c in go.components.ToArray()) Engine.ComponentAdded(c);
			return root;
		}

		static GameObject Make(GameObject src, Dictionary<Object, Object> map, List<GameObject> order)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
			go.SetActiveQuiet(src.activeSelf);
			map[src] = go;
			order.Add(go);
			var st = src.transform;
			var t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObjectRef = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in st.children) Make(child.gameObject, map, order).transform.SetParent(t, false);
			return go;
		}

		static bool StandIn(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (var f in t.GetFields(Fields)) {
					if (t == typeof(Behaviour) || (StandIn(t) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) || Serialized(f)) {
						if (f.IsInitOnly) continue;
						f.SetValue(to, Copy(f.GetValue(from), map));
					}
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string) return v;
			var array = v as Array;
			if (array != null) {
				var a = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) a.SetValue(Copy(array.GetValue(i), map), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) list.Add(Copy(e, map));
				return list;
			}
			if (type.IsSerializable && !type.IsValueType && !(v is Delegate) && type.GetConstructor(Type.EmptyTypes) != null) {
				var copy = Activator.CreateInstance(type);
				CopyFields(v, copy, type, map);
				return copy;
			}
			// A value that none of the cases above match, such as a Dictionary, is shared by
			// reference with the original, whereas Unity does not serialize such a field and the
			// copy keeps the value its constructor gives.
			return v;
		}
	}
}
