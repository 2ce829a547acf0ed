// Stand-in for Unity's player loop (UnityEngine), not Unity API: Host runs frames, scenes and prefabs for example/ and tests/.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static bool quit;
		public static int loadedLevel;
		public static List<Exception> errors = new List<Exception>();

		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int mode;	// 0 live, 1 scene being built (lifecycle held back), 2 prefab being built (assets)
		internal static int pendingLevel = -1;
		internal static double time, utime, fixedAcc;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

		public static void RegisterScene (int buildIndex, Action build) { scenes[buildIndex] = build; }
		public static void RegisterPrefab (string resourcesPath, Func<GameObject> build) {
			builders[resourcesPath] = build;
			prefabs.Remove(resourcesPath);
		}
		internal static GameObject Prefab (string path) {
			GameObject g;
			Func<GameObject> b;
			if (prefabs.TryGetValue(path, out g)) return g;
			if (!builders.TryGetValue(path, out b)) return null;
			int m = mode;
			mode = 2;
			try { g = b(); } finally { mode = m; }
			return prefabs[path] = g;
		}

		public static void LoadScene (int index) { pendingLevel = index; Swap(); }
		static void Swap () {
			int n = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray()) if ((object)g.transform.p == null && !g.keep && (g.hideFlags & HideFlags.DontSave) == 0) Object.Kill(g);
			loadedLevel = n;
			Action b;
			if (!scenes.TryGetValue(n, out b)) throw new Exception("Host: no scene registered for level " + n);
			int m = mode;
			mode = 1;
			try { b(); } finally { mode = m; }
			foreach (GameObject g in objects.ToArray()) if ((object)g.transform.p == null) g.Refresh();
		}

		public static void PressKey (KeyCode key) { nextKeys.Add(key); }
		public static void Run (float seconds) { RunUntil(() => false, seconds); }
		public static bool RunUntil (Func<bool> cond, float maxSeconds) {
			for (int i = (int)Math.Ceiling(maxSeconds * 60 - 1e-3); i > 0 && !quit; i--) {
				if (cond()) return true;
				Frame();
			}
			return cond();
		}

		/// <summary>
		/// Each frame advances exactly 1/60 s of unscaled time, whatever the wall clock does,
		/// unlike Unity, which measures real frame time; with the 0.02 s default step FixedUpdate
		/// runs zero or one time in a frame.
		/// </summary>
		public static void Frame () {
			const float dt = 1f / 60;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			utime += dt;
			Time.time = (float)time;
			Time.unscaledTime = (float)utime;
			keys = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			Starts();
			fixedAcc += Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6) {
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Rigidbody.SimulateAll(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt * Time.timeScale;
			Starts();
			Each("Update");
			foreach (Inv v in invokes.ToArray()) {
				if (v.off || time + 1e-5 < v.at) continue;
				v.off = true;
				invokes.Remove(v);
				if (!Send(v.b, v.name, null)) Debug.LogError("Trying to Invoke method: " + v.b.GetType().Name + "." + v.name + " couldn't be called.");
			}
			Resume();
			Each("LateUpdate");
			for (int i; (i = destroys.FindIndex(d => d.Value <= time)) >= 0; ) {
				Object o = destroys[i].Key;
				destroys.RemoveAt(i);
				Object.Kill(o);
			}
			if (pendingLevel >= 0) Swap();
		}
		static void Starts () {
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.on && !b.started) { b.started = true; Send(b, "Start", null); }
		}
		static void Each (string m) {
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.on && b.started) Send(b, m, null);
		}

		// Destroys every object (DontDestroyOnLoad ones too) and resets time, PlayerPrefs (or, with keepPrefs, rereads
		// them from the file as a restarted game would) and flags; registrations stay.
		public static void Reset (bool keepPrefs = false) {
			mode = 0;
			for (int i = 0; i < 5 && objects.Count > 0; i++)
				foreach (GameObject g in objects.ToArray()) if ((object)g.transform.p == null) Object.Kill(g);
			objects.Clear();
			behaviours.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			prefabs.Clear();
			keys.Clear();
			nextKeys.Clear();
			Resources.cache.Clear();
			pendingLevel = -1;
			loadedLevel = 0;
			time = utime = fixedAcc = 0;
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.frameCount = 0;
			if (keepPrefs) PlayerPrefs.d = null;
			else PlayerPrefs.DeleteAll();
			quit = false;
			errors.Clear();
		}

		// Messages: found by name, public or private, on the most derived type first.
		sealed class Msg { internal MethodInfo m; internal int n; }
		static Dictionary<Type, Dictionary<string, Msg>> methods = new Dictionary<Type, Dictionary<string, Msg>>();
		static Msg Method (Type t, string name) {
			Dictionary<string, Msg> d;
			Msg r;
			if (!methods.TryGetValue(t, out d)) methods[t] = d = new Dictionary<string, Msg>();
			if (d.TryGetValue(name, out r)) return r;
			for (Type x = t; r == null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.ContainsGenericParameters && mi.GetParameters().Length < 2) { r = new Msg { m = mi, n = mi.GetParameters().Length }; break; }
			return d[name] = r;
		}
		internal static bool Send (MonoBehaviour b, string name, object arg) {
			Msg m = Method(b.GetType(), name);
			if (m == null) return false;
			try { m.m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.n == 0 ? null : new object[] { arg }, null); }
			catch (Exception e) { Error(e); }
			return true;
		}
		/// <summary>
		/// Exceptions from messages and coroutines are kept in errors for tests to inspect and
		/// printed to the console rather than Unity's log, and the frame carries on.
		/// </summary>
		internal static void Error (Exception e) {
			errors.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		internal sealed class Inv { internal MonoBehaviour b; internal string name; internal double at; internal bool off; }
		internal static void Cancel (MonoBehaviour b, string name) {
			invokes.RemoveAll(v => (object)v.b == b && (name == null || v.name == name) && (v.off = true));
		}

		// Coroutines: run to the next yield, then wait for the next frame.
		internal static void Step (Coroutine c) {
			bool more;
			try { more = c.e.MoveNext(); } catch (Exception e) { Error(e); more = false; }
			if (c.done) return;
			if (!more) {
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			c.frame = Time.frameCount;
		}
		static void Resume () {
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Time.frameCount > c.frame) Step(c);
		}
		internal static void StopCoroutines (MonoBehaviour b, Predicate<Coroutine> f) {
			coroutines.RemoveAll(c => (object)c.b == b && (f == null || f(c)) && (c.done = true));
		}
	}
}
