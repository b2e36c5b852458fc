// Stand-in for the Unity engine's player loop (the stand-in's own API, not Unity's): the scene's objects, MonoBehaviour life,
// coroutines and end-of-frame destroys, stepped one frame at a time by the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int pendingHttp;
		// counts Resets, so a request still in flight from before one is not waited for after it
		internal static int world;

		/// <summary>No coroutine, pending HTTP request, pending Start or pending destroy is left.</summary>
		public static bool IsIdle
		{
			get { return coroutines.Count == 0 && pendingHttp == 0 && destroys.Count == 0 && !behaviours.Any(NeedsStart); }
		}

		/// <summary>One frame: Time, pending Start, Update, coroutines, LateUpdate, then the destroys due.</summary>
		public static void Step()
		{
			DestroyDue();
			Time.Advance();
			foreach (var b in behaviours.ToArray()) {
				if (NeedsStart(b)) { b.started = true; Call(b, "Start"); }
			}
			foreach (var b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			foreach (var c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Stop(c); continue; }
				if (Ready(c)) Advance(c);
			}
			foreach (var b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
			DestroyDue();
			if (pendingHttp > 0) Thread.Sleep(1);
		}

		// Destroys asked between two frames (by the start program or a test) are those of the frame before.
		static void DestroyDue()
		{
			foreach (var d in destroys.ToArray()) {
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				if (d.Key) DestroyNow(d.Key);
			}
		}

		/// <summary>Steps until until() is true (or, without until, until IsIdle) or maxFrames ran; returns the frames run.</summary>
		public static int Run(int maxFrames, Func<bool> until = null)
		{
			int n = 0;
			while (n < maxFrames && !(until != null ? until() : IsIdle)) {
				Step();
				n++;
			}
			return n;
		}

		/// <summary>For tests: destroys every object, stops every coroutine, clears PlayerPrefs in memory, Time back to 0.</summary>
		public static void Reset()
		{
			foreach (var go in scene.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			scene.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			PlayerPrefs.ClearMemory();
			world++;
			pendingHttp = 0;
			SceneManagement.SceneManager.Reset();
			Time.Reset();
		}

		static bool NeedsStart(MonoBehaviour b) { return !b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled; }

		internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

		internal static void AddToScene(GameObject go) { go.inScene = true; scene.Add(go); }

		internal static void UnloadScene()
		{
			foreach (var go in scene.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
		}

		/// <summary>The player going to the background (true) or back (false): OnApplicationPause on every active script.</summary>
		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", paused);
		}

		/// <summary>The player quitting: OnApplicationQuit on every active script.</summary>
		public static void Quit()
		{
			foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled) Call(b, "OnApplicationQuit");
		}

		internal static void ComponentAdded(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || !c.gameObject.inScene) return;
			behaviours.Add(b);
			if (c.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void ActivityChanged(GameObject go, bool nowActive)
		{
			if (!go.inScene) return;
			Visit(go, true, nowActive);
		}

		static void Visit(GameObject go, bool root, bool nowActive)
		{
			if (!root && !go.activeSelf) return;
			foreach (var c in go.components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (nowActive) Wake(b);
				else {
					if (b.enabled && b.awoken) Call(b, "OnDisable");
					StopCoroutines(b, x => true);
				}
			}
			foreach (var t in go.transform.children.ToArray()) Visit(t.gameObject, false, nowActive);
		}

		internal static void EnabledChanged(Behaviour c, bool enabled)
		{
			var b = c as MonoBehaviour;
			if (b == null || !b.awoken || b.destroyed) return;
			Call(b, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go != null && go.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (go != null) {
				var all = new List<GameObject>();
				Gather(go, all);
				foreach (var g in all) foreach (var c in g.components.ToArray()) Ending(c);
				foreach (var g in all) {
					foreach (var c in g.components) c.destroyed = true;
					g.destroyed = true;
					scene.Remove(g);
				}
				go.transform.Detach();
				return;
			}
			var comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (comp != null) {
				Ending(comp);
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		static void Gather(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (var t in go.transform.children) Gather(t.gameObject, all);
		}

		static void Ending(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null) return;
			StopCoroutines(b, x => true);
			if (b.awoken && !b.destroyed) {
				if (b.isActiveAndEnabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			behaviours.Remove(b);
		}

		// The callback of that name declared on the script's class or a base of it, private ones too, as Unity finds them.
		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
			}
			methods[key] = m;
			return m;
		}

		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			var m = Find(b.GetType(), name, args.Length);
			if (m == null) return;
			try {
				var routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null && name == "Start") b.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.ToArray()) if (c.owner == (object)owner && which(c)) Stop(c);
		}

		static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			var w = c.waitFor;
			if (Time.frameCount <= c.lastFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			return true;
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator runs at once as a nested coroutine.
		static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			while (!c.done) {
				var top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Stop(c);
					return;
				}
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) { Stop(c); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}
}
