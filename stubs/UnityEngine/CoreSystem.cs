// Stand-in for Unity's Time, Input, Application, PlayerPrefs, Resources, TextAsset, Debug, Screen, SystemInfo and script attributes (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum KeyCode { Escape = 27 }

	// Keys come from Host.PressKey (down for one frame); taps reach NGUI as messages sent by the host.
	public static class Input {
		/// <summary>
		/// Only keys queued through Host.PressKey before the current frame count as pressed; Unity
		/// reads the real keyboard.
		/// </summary>
		public static bool GetKeyDown (KeyCode k) { return Host.keys.Contains(k); }
	}

	public static class Application {
		public static void LoadLevel (int n) { Host.pendingLevel = n; }
		public static void Quit () {
			Host.quit = true;
			foreach (MonoBehaviour b in Host.behaviours.ToArray()) if (b.on) Host.Send(b, "OnApplicationQuit", null);
		}
	}

	// Kept in PlayerPrefs.txt in the working directory, written on every change.
	public static class PlayerPrefs {
		internal static Dictionary<string, object> d;
		static string file { get { return Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"); } }
		static Dictionary<string, object> D {
			get {
				if (d != null) return d;
				d = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string l in File.ReadAllLines(file)) {
						string[] p = l.Split(' ');
						if (p.Length < 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						d[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return d;
			}
		}
		static void Set (string k, object v) { D[k] = v; Save(); }
		static T Get<T> (string k, T def) { object v; return D.TryGetValue(k, out v) && v is T ? (T)v : def; }
		public static void SetInt (string k, int v) { Set(k, v); }
		public static void SetString (string k, string v) { Set(k, v); }
		public static int GetInt (string k, int def = 0) { return Get(k, def); }
		public static string GetString (string k, string def = "") { return Get(k, def); }
		public static bool HasKey (string k) { return D.ContainsKey(k); }
		public static void DeleteAll () { D.Clear(); Save(); }
		public static void Save () {
			StringBuilder s = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in D)
				s.Append(Uri.EscapeDataString(kv.Key)).Append(kv.Value is int ? " i " : " s ")
					.Append(Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			File.WriteAllText(file, s.ToString());
		}
	}

	// Host-registered prefabs, text files under Resources/ next to the assembly, else a blank placeholder of the asked type.
	public static class Resources {
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static T Load<T> (string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load (string path, Type t) {
			GameObject g = Host.Prefab(path);
			bool comp = typeof(Component).IsAssignableFrom(t);
			if ((object)g != null) return comp ? g.GetComponent(t) : g;
			Object o;
			string key = t.FullName + ":" + path;
			if (cache.TryGetValue(key, out o)) return o;
			if (t.IsAssignableFrom(typeof(TextAsset)))
				foreach (string e in new[] { ".csv", ".txt", ".bytes" }) {
					string f = AppContext.BaseDirectory + "Resources/" + path + e;
					if (File.Exists(f)) { o = new TextAsset { b = File.ReadAllBytes(f) }; break; }
				}
			// When no prefab and no file matches, a new blank object of the asked type is made and
			// cached under that type and path, where Unity would return null.
			if ((object)o == null) {
				int m = Host.mode;
				Host.mode = 2;
				try {
					if (comp || t.IsAssignableFrom(typeof(GameObject))) { g = new GameObject(); o = comp ? g.AddComponent(t) : g; }
					else if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) o = (Object)Activator.CreateInstance(t, true);
					else if (!t.IsAbstract) o = (Object)RuntimeHelpers.GetUninitializedObject(t);
				} finally { Host.mode = m; }
			}
			if ((object)o != null) o.name = path.Substring(path.LastIndexOf('/') + 1);
			return cache[key] = o;
		}
	}

	public class TextAsset : Object {
		internal byte[] b = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(b).TrimStart('\uFEFF'); } }
	}

	public static class Debug {
		/// <summary>
		/// Always false here; Unity reports true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void LogWarning (object m) { Console.WriteLine("Warning: " + m); }
		public static void LogError (object m) { Console.WriteLine("Error: " + m); }
	}

	public static class Screen {
		/// <summary>
		/// These are fixed sizes that code may overwrite; Unity reports the real screen through
		/// read-only properties.
		/// </summary>
		public static int width = 1280, height = 720;
		public static float dpi = 320;
	}

	public static class SystemInfo {
		/// <summary>
		/// These are fixed figures, and every render texture format counts as supported; Unity
		/// reports what the device itself has.
		/// </summary>
		public static int systemMemorySize { get { return 3072; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static bool supportsImageEffects { get { return true; } }
		public static bool supportsRenderTextures { get { return true; } }
		public static bool SupportsRenderTextureFormat (RenderTextureFormat f) { return true; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
	/// <summary>
	/// The bounds are dropped here; Unity keeps them in the attribute's min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute (float min, float max) {} }
	public sealed class ExecuteInEditMode : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent (Type t) { m_Type0 = t; }
	}
}

namespace UnityEngine.SocialPlatforms {
	interface Empty {}
}
