// Stand-in for the part of the Unity engine that runs scripts: the scene's objects, the per-frame order (Start,
// FixedUpdate, Update, coroutines and Invoke timers, LateUpdate, OnBecameVisible/Invisible, OnGUI, destroys, level
// loads), SendMessage and its kin, Instantiate's deep copy. The host drives it through Engine.Step and builds scenes
// through Engine.SceneBuilders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitOn;
		internal float resumeAt;
		internal bool done;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at, float rate)> timers = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly List<(Func<bool> ready, Action then)> watches = new List<(Func<bool>, Action)>();
		static int building;
		static float fixedAccum, lastReal;
		internal static string pendingLevel;

		/// <summary>The host's scene builders by level name; a name without one logs an error when loaded.</summary>
		public static Func<string, bool> SceneBuilder;
		public static bool QuitRequested;
		/// <summary>True when a frame of dt seconds would run FixedUpdate (keys read there are seen only in such frames).</summary>
		public static bool FixedDue(float dt) => Time.timeScale > 0 && fixedAccum + dt * Time.timeScale >= Time.fixedDeltaTime;

		/// <summary>Clears every object, timer and coroutine: a fresh engine for the next run or test.</summary>
		public static void Reset()
		{
			foreach (GameObject g in Objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			Objects.Clear(); pendingAwake.Clear(); watches.Clear(); coroutines.Clear(); timers.Clear(); destroys.Clear();
			building = 0; fixedAccum = lastReal = 0; EZAnimation.Clear(); pendingLevel = null; QuitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); WebCamTexture.DeviceImage = null;
			Application.loadedLevelName = "";
		}

		// While a scene or a copy is being built, Awake waits until its fields are set, as for a loaded scene.
		public static void BeginBuild() => building++;
		public static void EndBuild()
		{
			if (--building > 0) return;
			while (pendingAwake.Count > 0)
			{
				var list = pendingAwake.ToList(); pendingAwake.Clear();
				foreach (MonoBehaviour mb in list) if (mb && mb.gameObject.active && !mb.gameObject.isPrefab && !mb.awoken) Wake(mb);
			}
		}

		internal static void Register(GameObject g) => Objects.Add(g);
		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb) || !c.gameObject.active || c.gameObject.isPrefab) return;
			if (building > 0) pendingAwake.Add(mb); else Wake(mb);
		}
		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb && mb.enabled && mb.gameObject.active) Call(mb, "OnEnable");
		}
		internal static void Activated(GameObject g)
		{
			if (g.isPrefab) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (!mb.awoken) { if (building > 0) pendingAwake.Add(mb); else Wake(mb); }
				else if (mb.enabled) Call(mb, "OnEnable");
			}
		}
		internal static void Deactivated(GameObject g)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			coroutines.RemoveAll(c => c.owner.gameObject == g);
		}

		/// <summary>Takes a host-built object (and its children) out of the scene: a prefab that Instantiate copies.</summary>
		public static GameObject MakePrefab(GameObject g)
		{
			Objects.Remove(g); g.isPrefab = true;
			foreach (Transform c in g.transform.Children()) MakePrefab(c.gameObject);
			return g;
		}

		/// <summary>An object of that name in the scene, active or not (for the host's show, type and scroll).</summary>
		public static GameObject FindAny(string name) => Objects.FirstOrDefault(g => g.name == name);

		// ---- messages ----
		internal static MethodInfo FindMethod(Type t, string name, bool withArg)
		{
			var key = (t, name, withArg);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
			{
				var found = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToList();
				// When a message carries no argument and the only method found takes one, that
				// method is still picked and called with null (a value-type parameter gets its
				// default), whereas Unity refuses such a call with an error that the function
				// requires a parameter.
				m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
			}
			return methods[key] = m;
		}
		internal static object Convert(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (to.IsPrimitive || to.IsEnum))
				return to.IsEnum ? Enum.ToObject(to, value) : System.Convert.ChangeType(value, to);
			return value;
		}
		// Calls the method on one script if it has it; true when it did.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 1 ? new[] { hasArg ? Convert(arg, ps[0].ParameterType) : null } : null;
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (r is IEnumerator e2) StartCoroutine(mb, e2);
			return true;
		}
		internal static bool Deliver(GameObject g, string method, object value, bool hasArg)
		{
			if (!g.active) return false;
			bool got = false;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (mb) got |= Call(mb, method, value, hasArg);
			return got;
		}
		static void Require(bool got, string method, SendMessageOptions o)
		{
			// A missing receiver under RequireReceiver is only logged here as a plain message;
			// Unity reports it as an error.
			if (!got && o == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + method + " has no receiver!");
		}
		internal static void Send(GameObject g, string method, object value, bool hasArg, SendMessageOptions o) =>
			Require(Deliver(g, method, value, hasArg), method, o);
		internal static void Broadcast(GameObject g, string method, object value, bool hasArg, SendMessageOptions o)
		{
			bool got = false;
			void Walk(GameObject x) { if (!x.active) return; got |= Deliver(x, method, value, hasArg); foreach (Transform c in x.transform.Children()) Walk(c.gameObject); }
			Walk(g);
			Require(got, method, o);
		}
		internal static void Upwards(GameObject g, string method, object value, bool hasArg, SendMessageOptions o)
		{
			bool got = false;
			for (Transform t = g.transform; t; t = t.parent) got |= Deliver(t.gameObject, method, value, hasArg);
			Require(got, method, o);
		}

		// ---- coroutines and timers ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			if (y is IEnumerator inner) y = StartCoroutine(c.owner, inner);
			c.waitOn = y;
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.waitOn)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeAt;
				case Coroutine inner: return !endOfFrame && inner.done;
				case WWW www: return !endOfFrame && www.isDone;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				default: return !endOfFrame;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (!c.owner) { coroutines.Remove(c); c.done = true; continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}
		internal static void AddTimer(MonoBehaviour mb, string method, float delay, float rate) => timers.Add((mb, method, Time.time + delay, rate));
		static void RunTimers()
		{
			foreach (var t in timers.ToList())
			{
				if (!timers.Contains(t)) continue;
				if (!t.owner) { timers.Remove(t); continue; }
				if (Time.time < t.at || !t.owner.gameObject.active) continue;
				timers.Remove(t);
				if (t.rate >= 0) timers.Add((t.owner, t.method, t.at + Math.Max(t.rate, 0.001f), t.rate));
				Call(t.owner, t.method);
			}
		}

		// Runs then once ready() holds, checked each frame (async level loads).
		internal static void AddWatch(Func<bool> ready, Action then) => watches.Add((ready, then));

		// ---- destroy and load ----
		internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));
		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject g)
			{
				foreach (Transform c in g.transform.Children()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToList()) DestroyNow(c);
				g.destroyed = true;
				Objects.Remove(g);
				g.transform.SetParentLocal(null);
			}
			else if (obj is Component c)
			{
				// OnDisable and OnDestroy run here only while the object is active, so a script
				// that woke and was later deactivated gets no OnDestroy, unlike Unity, which calls
				// OnDestroy on any object that was once active.
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && c.gameObject.active)
				{
					if (mb.enabled) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(x => x.owner == c);
				timers.RemoveAll(x => x.owner == c);
			}
			else if (obj != null) obj.destroyed = true;
		}
		static void RunDestroys()
		{
			foreach (var d in destroys.ToList())
				if (Time.time >= d.at) { destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
		}
		internal static void LoadNow(string level)
		{
			// The current scene's root objects not marked keep are destroyed before the builder is
			// tried, so a level with no builder leaves an empty scene, unlike Unity, where loading
			// a level missing from the build settings logs this error and keeps the scene loaded.
			foreach (GameObject g in Objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
			destroys.RemoveAll(d => !d.obj);
			Application.loadedLevelName = level;
			BeginBuild();
			bool built;
			try { built = SceneBuilder != null && SceneBuilder(level); }
			finally { EndBuild(); }
			RunDestroys(); // what destroyed itself in Awake (a kept object's second copy) is gone before any Start
			if (!built) Debug.LogError("Level '" + level + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		/// <summary>Builds a scene now, without waiting for a frame's end (the host's first scene).</summary>
		public static void Load(string level) => LoadNow(level);

		// ---- the frame ----
		static IEnumerable<MonoBehaviour> Live() =>
			Objects.ToList().Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(m => m && m.enabled && m.awoken);
		static void Each(string method) { foreach (MonoBehaviour mb in Live().ToList()) if (mb && mb.gameObject.active && mb.enabled) Call(mb, method); }
		static void RunStarts()
		{
			for (var list = Live().Where(m => !m.started).ToList(); list.Count > 0; list = Live().Where(m => !m.started).ToList())
				foreach (MonoBehaviour mb in list) { mb.started = true; Call(mb, "Start"); }
		}

		/// <summary>Runs one frame of dt seconds of real time, scripts in Unity's order.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			fixedAccum += Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime && Time.timeScale > 0)
			{
				fixedAccum -= Time.fixedDeltaTime;
				float d = Time.deltaTime; Time.deltaTime = Time.fixedDeltaTime; Time.inFixed = true;
				Each("FixedUpdate");
				foreach (Rigidbody r in Components<Rigidbody>()) r.Tick(Time.fixedDeltaTime);
				Time.deltaTime = d; Time.inFixed = false;
			}
			Each("Update");
			RunCoroutines(false);
			RunTimers();
			foreach (var w in watches.ToList()) if (w.ready()) { watches.Remove(w); w.then(); }
			foreach (Component c in Objects.ToList().Where(g => g.active).SelectMany(g => g.components.ToList()).Where(c => !(c is MonoBehaviour) && !(c is Rigidbody)))
				if (c) c.Tick(Time.deltaTime);
			EZAnimation.TickAll(Time.realtimeSinceStartup - lastReal); lastReal = Time.realtimeSinceStartup;
			Each("LateUpdate");
			Visibility();
			Each("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			RunDestroys();
			PlayerPrefs.Flush();
			Input.EndFrame();
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadNow(l); }
		}

		// An enabled renderer coming into, or going out of, the view of every enabled camera tells its object once.
		static void Visibility()
		{
			Camera[] cams = Components<Camera>().Where(c => c.enabled).ToArray();
			foreach (Renderer r in Components<Renderer>())
			{
				bool seen = r.enabled && cams.Any(c => c.Sees(r));
				if (seen == r.seen) continue;
				r.seen = seen;
				Deliver(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible", null, false);
			}
		}

		internal static IEnumerable<T> Components<T>() where T : Component =>
			Objects.ToList().Where(g => g.active).SelectMany(g => g.components.OfType<T>().ToList()).Where(c => c);

		/// <summary>Sends a message to every script in the scene (OnApplicationPause, OnApplicationQuit).</summary>
		public static void SendToAll(string method, object arg = null, bool hasArg = false)
		{
			foreach (MonoBehaviour mb in Objects.ToList().Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
				if (mb) Call(mb, method, arg, hasArg);
		}
	}

	// Instantiate: copies the hierarchy with every component and its field values; references into the copied
	// hierarchy are pointed at the copies.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null) { Object o = original.ShallowCopy(); o.destroyed = false; return o; }
			var map = new Dictionary<object, object>();
			Engine.BeginBuild();
			try
			{
				GameObject copy = Copy(root, null, map);
				copy.name = root.name + "(Clone)";
				if (pos.HasValue) copy.transform.position = pos.Value;
				if (rot.HasValue) copy.transform.rotation = rot.Value;
				foreach (Component c in map.Values.OfType<Component>().ToList()) Remap(c, map);
				return (Object)map[original];
			}
			finally { Engine.EndBuild(); }
		}
		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, activeSelf = g.activeSelf };
			map[g] = n; map[g.transform] = n.transform;
			n.transform.SetParentLocal(parent);
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components)
			{
				if (c is Transform) continue;
				Component k = (Component)c.ShallowCopy();
				k.gameObject = n;
				if (k is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				n.components.Add(k);
				map[c] = k;
			}
			foreach (Transform ch in g.transform.Children()) Copy(ch.gameObject, n.transform, map);
			foreach (Component k in n.components.ToList()) { k.Cloned(); Engine.Added(k); }
			return n;
		}
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out object m)) f.SetValue(c, m);
					else if (v is System.Array a && !f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						var na = (System.Array)a.Clone();
						for (int i = 0; i < na.Length; i++)
							if (na.GetValue(i) is Object e && map.TryGetValue(e, out object me)) na.SetValue(me, i);
						f.SetValue(c, na);
					}
				}
		}
	}
}
