// Stands in for the engine's player loop: scene loading, the frame (Start, Update, coroutines, Invoke),
// object lifecycle, Instantiate/Destroy. EngineHost is the host's handle on it; it is not part of the engine's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal sealed class Timer { public MonoBehaviour owner; public float due; public Action act; }

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static int frame;
		internal static bool building;
		static string s_PendingScene;
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		public static Action<string> SceneBuilder;
		public static event Action TweenUpdate;
		public static IEnumerable<GameObject> SceneObjects { get { return scene.ToArray(); } }
		public static string PrefsPath { get { return PlayerPrefs.s_Path; } set { PlayerPrefs.Load(value); } }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		internal static void RequestScene(string name) { s_PendingScene = name; }

		public static void LoadScene(string name)
		{
			s_PendingScene = null;
			// The old scene's objects and components are only marked destroyed; none is sent
			// OnDisable or OnDestroy, which the engine sends as it unloads a scene.
			foreach (var go in scene)
			{
				go.m_Destroyed = true;
				foreach (var c in go.m_Comps) c.m_Destroyed = true;
			}
			scene.Clear(); routines.Clear(); timers.Clear();
			building = true;
			try { SceneBuilder?.Invoke(name); }
			finally { building = false; }
			foreach (var go in scene.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (var c in go.m_Comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
			// As the engine does while it initializes, once every object is awake.
			ApplicationPause(false);
		}

		public static void MakePrefab(GameObject root)
		{
			root.m_Prefab = true;
			scene.Remove(root);
			foreach (Transform t in root.transform) MakePrefab(t.gameObject);
		}

		public static void Frame()
		{
			if (s_PendingScene != null) LoadScene(s_PendingScene);
			frame++;
			foreach (var mb in Behaviours())
				if (mb.m_On && !mb.m_Started && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					if (Call(mb, "Start", null) is IEnumerator r) StartRoutine(mb, r);
				}
			// Only Update is sent; FixedUpdate and LateUpdate, which the engine also calls each
			// frame, are never called here.
			Message("Update");
			foreach (var c in routines.ToArray())
				if (!c.done && !c.endOfFrame && (c.until >= 0 ? Time.time >= c.until - 1e-4f : frame >= c.frame)) Step(c);
			foreach (var t in timers.FindAll(x => Time.time >= x.due - 1e-4f))
				if (timers.Remove(t) && (t.owner is null || !t.owner.m_Destroyed)) t.act();
			TweenUpdate?.Invoke();
			foreach (var c in routines.ToArray())
				if (!c.done && c.endOfFrame) Step(c);
			Input.s_Down = Input.s_Up = false;
		}

		public static void Wait(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-4f) Frame();
		}

		public static void SetMouseWorld(float x, float y)
		{
			var cam = Camera.main;
			float s = cam == null ? 1 : 2 * cam.orthographicSize / Screen.height;
			Vector3 c = cam == null ? Vector3.zero : cam.transform.position;
			Input.s_Mouse = new Vector3((x - c.x) / s + Screen.width / 2f, (y - c.y) / s + Screen.height / 2f, 0);
		}

		public static void SetMouseButton(bool down)
		{
			if (down == Input.s_Held) return;
			Input.s_Held = down;
			if (down) Input.s_Down = true; else Input.s_Up = true;
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (var mb in Behaviours()) if (mb.m_On) Call(mb, "OnApplicationPause", new object[] { paused });
		}

		static List<MonoBehaviour> Behaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (var go in scene.ToArray()) foreach (var c in go.m_Comps) if (c is MonoBehaviour mb) l.Add(mb);
			return l;
		}

		static void Message(string name)
		{
			foreach (var mb in Behaviours())
				if (mb.m_On && mb.m_Started && !mb.m_Destroyed && Find(mb.GetType(), name) != null) Call(mb, name, null);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var x in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (x.Name == name && x.GetParameters().Length <= 1) { m = x; break; }
			return s_Methods[(type, name)] = m;
		}

		// Calls a message by reflection; an exception is reported as the engine logs it, and the game goes on.
		internal static object Call(MonoBehaviour mb, string name, object[] args)
		{
			var m = Find(mb.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args ?? new object[] { null }); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static void Report(Exception e)
		{
			Console.WriteLine("LogError: " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}

		// Brings a component's state in line with its object: Awake the first time it is active, OnEnable/OnDisable.
		internal static void Sync(MonoBehaviour mb)
		{
			var go = mb.gameObject;
			if (building || go.m_Prefab || mb.m_Destroyed) return;
			if (go.activeInHierarchy && !mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake", null); }
			bool on = mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy;
			if (on && !mb.m_On) { mb.m_On = true; Call(mb, "OnEnable", null); }
			else if (!on && mb.m_On) { mb.m_On = false; Call(mb, "OnDisable", null); }
			if (!go.activeInHierarchy) StopRoutines(r => ReferenceEquals(r.owner, mb));
		}

		internal static void Sync(GameObject go)
		{
			if (building || go.m_Prefab || go.m_Destroyed) return;
			foreach (var c in go.m_Comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
			foreach (var t in go.transform.m_Children.ToArray()) Sync(t.gameObject);
		}

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (var go in scene) if (go.transform.parent is null) { if (go.transform == t) return i; i++; }
			return -1;
		}

		internal static void AddTimer(MonoBehaviour owner, float t, Action act)
		{
			timers.Add(new Timer { owner = owner, due = Time.time + t, act = act });
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(Predicate<Coroutine> match)
		{
			foreach (var c in routines.FindAll(match)) c.done = true;
			routines.RemoveAll(match);
		}

		// Runs a coroutine up to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			c.endOfFrame = false; c.until = -1;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (c.done) return;
			if (!more) { c.done = true; routines.Remove(c); return; }
			object y = c.routine.Current;
			// Any other yielded value, a nested coroutine included, resumes the routine next
			// frame, whereas the engine waits for a yielded coroutine to finish.
			if (y is WaitForSeconds w) c.until = Time.time + w.m_Seconds;
			else if (y is WaitForEndOfFrame) c.endOfFrame = true;
			else c.frame = frame + 1;
		}

		internal static void Destroy(Object obj)
		{
			// Destruction happens at once here; the engine puts off the actual destruction until
			// after the current Update loop.
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Component c && !(c is Transform) && !c.m_Destroyed)
			{
				DestroyComponent(c);
				c.gameObject.m_Comps.Remove(c);
			}
			else if (!(obj is null)) obj.m_Destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (var c in go.m_Comps.ToArray()) DestroyComponent(c);
			foreach (var t in go.transform.m_Children.ToArray()) DestroyObject(t.gameObject);
			var p = go.transform.parent;
			if (!(p is null)) p.m_Children.Remove(go.transform);
			go.m_Destroyed = true;
			scene.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			// OnDestroy is never sent here, unlike the engine.
			if (c is MonoBehaviour mb)
			{
				if (mb.m_On) { mb.m_On = false; Call(mb, "OnDisable", null); }
				StopRoutines(r => ReferenceEquals(r.owner, mb));
				timers.RemoveAll(t => ReferenceEquals(t.owner, mb));
			}
			c.m_Destroyed = true;
		}

		// Instantiate: clones an object (a GameObject's whole hierarchy), pointing references inside it at the clone.
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null) return (Object)MemberwiseCloneOf(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool was = building;
			building = true;
			var pairs = new List<Component>();
			var root = CloneTree(src, map, pairs);
			root.name = src.name + "(Clone)";
			root.transform.position = src.transform.position;
			root.transform.eulerAngles = src.transform.eulerAngles;
			foreach (var c in pairs) CopyFields(c, (Component)map[c], map);
			building = was;
			Sync(root);
			return (Object)map[original];
		}

		static object MemberwiseCloneOf(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<Component> pairs)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, m_Active = s.m_Active };
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localEulerAngles = s.transform.localEulerAngles;
			g.transform.localScale = s.transform.localScale;
			foreach (var c in s.m_Comps)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				g.m_Comps.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (var ch in s.transform.m_Children) CloneTree(ch.gameObject, map, pairs).transform.SetParent(g.transform, false);
			return g;
		}

		// Copies every field declared below MonoBehaviour/Behaviour/Component.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Private and non-serialized fields are copied as well, whereas the engine's
			// Instantiate copies only serialized data.
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(type);
				foreach (var x in (IList)v) n.Add(Remap(x, map));
				return n;
			}
			if (v is Delegate d)
			{
				Delegate r = null;
				foreach (var x in d.GetInvocationList())
					r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out var tg) ? Delegate.CreateDelegate(x.GetType(), tg, x.Method) : x);
				return r;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				var n = RuntimeHelpers.GetUninitializedObject(type);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Time advances only with Frame, 1/30 s a frame, not with the wall clock as in the engine.
		/// </summary>
		public static float time { get { return EngineHost.frame / 30f; } }
		public static float deltaTime { get { return 1 / 30f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1080 by 1920 screen, not the real display's size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		// Each device has its own id; here it is this machine's name.
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Input
	{
		internal static Vector3 s_Mouse;
		internal static bool s_Held, s_Down, s_Up;
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only mouse button 0 is tracked; any other button always reads false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// A fixed version string, not the one set for the built app.
		/// </summary>
		public static string version { get { return "1.0"; } }
		/// <summary>
		/// The URL is printed, not opened.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Console.WriteLine("LogWarning: " + message); }
		public static void LogError(object message) { Console.WriteLine("LogError: " + message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
	}
}
