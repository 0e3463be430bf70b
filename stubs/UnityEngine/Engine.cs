// Stand-in for the Unity engine's player loop: the life cycle (Awake, OnEnable, Start, Update,
// OnDestroy, OnLevelWasLoaded), coroutines on a game clock, delayed calls and scene loading.
// The host program registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object current;
		internal float until;
		internal int frame;
	}

	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static List<GameObject> roots = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static int building;
		internal static float time;
		internal static int frameCount;
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int loadedLevel = -1, pendingLevel = -1;
		internal static List<WWW> requests = new List<WWW>();

		/// <summary>A prefab: each Instantiate (or NGUITools.AddChild) calls the builder anew.</summary>
		public static GameObject Prefab(string name, Func<GameObject> builder)
		{
			return new GameObject(name, builder);
		}

		/// <summary>Registers a prefab that Resources.Load finds under this path.</summary>
		public static void Register(string path, GameObject prefab) { prefabs[path] = prefab; }
		internal static GameObject Registered(string path)
		{
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		/// <summary>Adds a scene to the build order; the builder makes its objects.</summary>
		public static void AddScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		/// <summary>Runs the builder with fields set before any Awake, then wakes what it made.</summary>
		public static GameObject Build(Func<GameObject> builder)
		{
			building++;
			GameObject go;
			try { go = builder(); }
			finally { building--; }
			if (building == 0) foreach (GameObject root in roots.ToList()) Refresh(root);
			return go;
		}

		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject root in roots.ToList())
				foreach (GameObject go in Walk(root))
					yield return go;
		}

		public static IEnumerable<GameObject> Walk(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) yield break;
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject sub in Walk(child.gameObject))
					yield return sub;
		}

		internal static void Added(GameObject go)
		{
			if (building == 0) Refresh(go);
		}

		// Brings each component of the object and its children in line with whether it is active:
		// Awake once when first active, OnEnable and OnDisable as a behaviour turns on and off.
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToList())
			{
				if (c.destroyed) continue;
				if (active && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				bool on = active && b.enabled;
				if (on != b.on) { b.on = on; Call(b, on ? "OnEnable" : "OnDisable"); }
			}
			foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		/// <summary>Calls the named method, with the value when it takes one; a throw is logged.</summary>
		internal static object Call(Component c, string name, object value = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null);
				return m.Invoke(m.IsStatic ? null : c, ps.Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		// SendMessage: every behaviour on an active object that has the method gets it; a method
		// that returns IEnumerator runs as a coroutine.
		internal static void Send(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || Method(mb.GetType(), name) == null) continue;
				IEnumerator routine = Call(mb, name, value) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine, name);
			}
		}

		internal static void DestroyObject(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToList()) DestroyObject(child.gameObject);
			foreach (Component c in go.components.ToList()) DestroyComponent(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else roots.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		public static void After(float delay, Action action)
		{
			timers.Add(new KeyValuePair<float, Action>(time + delay, action));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName, frame = frameCount };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && co.methodName == methodName) co.done = true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				co.done = true;
				return;
			}
			co.current = co.routine.Current;
			co.frame = frameCount;
			if (co.current is WaitForSeconds) co.until = time + ((WaitForSeconds)co.current).seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.current is WaitForSeconds) return time >= co.until;
			if (co.current is WWW) return ((WWW)co.current).isDone;
			if (co.current is Coroutine) return ((Coroutine)co.current).done;
			return co.frame < frameCount;
		}

		/// <summary>
		/// One frame: the clock moves on by FrameTime (web requests under way are awaited first, so
		/// an answer arrives within a frame), Start before the first Update, Update, delayed calls,
		/// coroutines, and last a scene load asked for during the frame.
		/// </summary>
		public static void RunFrame()
		{
			WWW.AwaitAll();
			frameCount++;
			time += FrameTime;
			List<Behaviour> live = ActiveObjects().SelectMany(go => go.components).OfType<Behaviour>().ToList();
			foreach (Behaviour b in live)
			{
				if (b.destroyed || !b.on || b.started) continue;
				b.started = true;
				IEnumerator routine = Call(b, "Start") as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)b, routine, "Start");
			}
			foreach (Behaviour b in live)
				if (!b.destroyed && b.on && b.started) Call(b, "Update");
			foreach (KeyValuePair<float, Action> timer in timers.Where(t => t.Key <= time).ToList())
			{
				timers.Remove(timer);
				try { timer.Value(); }
				catch (Exception e) { Debug.LogError(e); }
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				if (!co.done && Ready(co)) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			LoadPending();
		}

		// Objects not kept across loads are destroyed, the host builds the new scene, and every
		// behaviour hears OnLevelWasLoaded.
		public static void LoadPending()
		{
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			foreach (GameObject root in roots.ToList())
				if (!root.keep) DestroyObject(root);
			loadedLevel = level;
			Build(() => { scenes[level].Value(); return null; });
			pendingLevel = -1;
			foreach (GameObject go in ActiveObjects().ToList())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour && !c.destroyed) Call(c, "OnLevelWasLoaded", level);
		}
	}
}
