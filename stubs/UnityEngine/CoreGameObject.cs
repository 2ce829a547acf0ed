// Stand-in for Unity's GameObject and Component (UnityEngine): components, activation, lookups, SendMessage, legacy shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool self = true, asset, keep;
		Transform t;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag is set that isn't
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any number is kept as the layer here; Unity only accepts layers 0 to 31 and reports an
		/// error otherwise.
		/// </summary>
		public int layer;
		public bool isStatic;

		public GameObject () : this("New Game Object") {}
		public GameObject (string name) {
			n = name;
			asset = Host.mode == 2;
			t = new Transform();
			t.go = this;
			comps.Add(t);
			if (!asset) Host.objects.Add(this);
		}

		public Transform transform { get { return t; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && ((object)t.p == null || t.p.go.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive (bool v) {
			if (self == v) return;
			self = v;
			Refresh();
		}
		// Brings Awake/OnEnable/OnDisable of this subtree in line with its activation.
		internal void Refresh () {
			if (asset || dead || Host.mode != 0) return;
			foreach (Component c in comps.ToArray()) if (c is MonoBehaviour) ((MonoBehaviour)c).Wake();
			foreach (Transform x in t.ch.ToArray()) x.go.Refresh();
		}

		internal Component Add (Type x) {
			Component c = (Component)Activator.CreateInstance(x, true);
			c.go = this;
			comps.Add(c);
			if (!asset && c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
			return c;
		}
		/// <summary>
		/// Nothing here refuses a second Transform or a second component marked
		/// DisallowMultipleComponent; Unity refuses both, reports an error and returns null.
		/// </summary>
		public Component AddComponent (Type x) {
			foreach (RequireComponent r in x.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = Add(x);
			if (c is MonoBehaviour) ((MonoBehaviour)c).Wake();
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent (Type x) {
			foreach (Component c in comps) if (x.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents (Type x) { return comps.FindAll(c => x.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T> () { return Cast<T>(GetComponents(typeof(T))); }

		public Component GetComponentInChildren (Type x) {
			List<Component> l = new List<Component>();
			Collect(x, false, l, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T> () { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren (Type x, bool includeInactive = false) {
			List<Component> l = new List<Component>();
			Collect(x, includeInactive, l, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		void Collect (Type x, bool all, List<Component> l, bool first) {
			if (!all && !activeInHierarchy) return;
			foreach (Component c in comps) if (x.IsInstanceOfType(c)) { l.Add(c); if (first) return; }
			foreach (Transform ch in t.ch) { ch.go.Collect(x, all, l, first); if (first && l.Count > 0) return; }
		}
		public T GetComponentInParent<T> () {
			for (Transform x = t; (object)x != null; x = x.p) {
				Component c = x.go.activeInHierarchy ? x.go.GetComponent(typeof(T)) : null;
				if ((object)c != null) return (T)(object)c;
			}
			return default(T);
		}
		static T[] Cast<T> (Component[] a) { return Array.ConvertAll(a, c => (T)(object)c); }

		public void SendMessage (string m) { SendMessage(m, null); }
		public void SendMessage (string m, object v) {
			if (!Deliver(m, v)) Debug.LogError("SendMessage " + m + " has no receiver!");
		}
		bool Deliver (string m, object v) {
			if (!activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in comps.ToArray()) if (c is MonoBehaviour && !c.dead) any |= Host.Send((MonoBehaviour)c, m, v);
			return any;
		}

		// Unity's Find: active objects only; "a/b" matches by the end of the path, a leading '/' from the root.
		public static GameObject Find (string name) {
			string[] s = name.TrimStart('/').Split('/');
			foreach (GameObject g in Host.objects) {
				if (!g.activeInHierarchy) continue;
				Transform x = g.t;
				int i = s.Length - 1;
				while (i >= 0 && (object)x != null && x.go.n == s[i]) { x = x.p; i--; }
				if (i < 0 && (!name.StartsWith("/") || (object)x == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		/// <summary>
		/// Only a getter here, while Unity's Component.tag can also be set, which sets the tag of
		/// its GameObject.
		/// </summary>
		public string tag { get { return go.tag; } }

		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public T[] GetComponents<T> () { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T> () { return go.GetComponentInParent<T>(); }

		public void SendMessage (string m) { go.SendMessage(m); }
		public void SendMessage (string m, object v) { go.SendMessage(m, v); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}
