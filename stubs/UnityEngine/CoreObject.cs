// Stand-in for Unity's Object (UnityEngine): names, destroyed-is-null, Destroy, Instantiate (hierarchy copy), Find, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	[Flags]
	public enum HideFlags { DontSave = 4, HideAndDontSave = 13 }

	public class Object {
		static int ids;
		int id = ++ids;
		internal bool dead;
		internal string n = "";
		public HideFlags hideFlags { get; set; }

		public string name {
			get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go.n : n; }
			set { Component c = this as Component; if ((object)c != null && (object)c.go != null) c.go.n = value; else n = value; }
		}
		/// <summary>
		/// Equals compares references only, so a destroyed object never equals null here, unlike
		/// Unity, where Equals gives the same answer as ==.
		/// </summary>
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return id; }

		public static implicit operator bool (Object o) { return (object)o != null && !o.dead; }
		public static bool operator == (Object a, Object b) {
			bool an = (object)a == null || a.dead, bn = (object)b == null || b.dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object o) { Destroy(o, 0f); }
		public static void Destroy (Object o, float t) {
			if ((object)o != null) Host.destroys.Add(new KeyValuePair<Object, double>(o, Host.time + t));
		}
		public static void DestroyImmediate (Object o) { Kill(o); }

		public static void DontDestroyOnLoad (Object o) {
			GameObject g = o as GameObject;
			if ((object)g == null && o is Component) g = ((Component)o).go;
			if ((object)g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType (Type t) {
			foreach (GameObject g in Host.objects) {
				if (!g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) return g;
				foreach (Component c in g.comps) if (t.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// Destroys now: OnDisable/OnDestroy as Unity sends them, then the object reads as null.
		internal static void Kill (Object o) {
			if ((object)o == null || o.dead) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if ((object)c != null) {
				// Destroying a component of a prefab asset does nothing here, while Unity reports
				// an error for it.
				if (c.go.asset) return;
				if (c is Transform) g = c.go;
				else { KillComp(c); c.go.comps.Remove(c); return; }
			}
			if ((object)g == null) { o.dead = true; return; }
			// An asset GameObject is left alone here, where Unity reports an error instead.
			if (g.asset) return;
			KillGO(g);
			Transform p = g.transform.p;
			if ((object)p != null) p.ch.Remove(g.transform);
		}
		static void KillGO (GameObject g) {
			foreach (Component c in g.comps.ToArray()) KillComp(c);
			foreach (Transform t in g.transform.ch.ToArray()) KillGO(t.go);
			g.dead = true;
			Host.objects.Remove(g);
		}
		static void KillComp (Component c) {
			if (c.dead) return;
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null) {
				Host.StopCoroutines(b, null);
				Host.Cancel(b, null);
				if (b.on) { b.on = false; Host.Send(b, "OnDisable", null); }
				if (b.awoken) Host.Send(b, "OnDestroy", null);
				Host.behaviours.Remove(b);
			}
			c.dead = true;
		}

		public static Object Instantiate (Object o) { return Clone(o, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate (Object o, Vector3 pos, Quaternion rot) { return Clone(o, true, pos, rot); }
		public static T Instantiate<T> (T o) where T : Object { return (T)Clone(o, false, Vector3.zero, Quaternion.identity); }

		static Object Clone (Object o, bool at, Vector3 pos, Quaternion rot) {
			GameObject g = o as GameObject;
			Component c = o as Component;
			if ((object)c != null) g = c.go;
			if ((object)g == null) {
				Object a = (Object)o.MemberwiseClone();
				a.id = ++ids;
				a.n = o.n + "(Clone)";
				return a;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject r = Copy(g, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					foreach (FieldInfo f in Fields(kv.Key.GetType())) f.SetValue(kv.Value, CopyValue(f.GetValue(kv.Key), map));
			r.n = g.n + "(Clone)";
			r.transform.localPosition = at ? pos : g.transform.position;
			r.transform.localRotation = at ? rot : g.transform.rotation;
			r.Refresh();
			return (object)c != null ? map[c] : r;
		}
		static GameObject Copy (GameObject g, Transform p, Dictionary<Object, Object> map) {
			GameObject r = new GameObject(g.n);
			r.tag = g.tag;
			r.layer = g.layer;
			r.self = g.self;
			Transform a = g.transform, b = r.transform;
			b.p = p;
			if ((object)p != null) p.ch.Add(b);
			b.localPosition = a.localPosition;
			b.localRotation = a.localRotation;
			b.localScale = a.localScale;
			map[g] = r;
			map[a] = b;
			foreach (Component c in g.comps) {
				if (c == a) continue;
				Component k = r.Add(c.GetType());
				map[c] = k;
				if (c is Behaviour) ((Behaviour)k).en = ((Behaviour)c).en;
			}
			foreach (Transform t in a.ch) Copy(t.go, b, map);
			return r;
		}

		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		// Serialized fields as Unity copies them: public ones (all fields of the stand-ins), of serializable types.
		static FieldInfo[] Fields (Type t) {
			FieldInfo[] r;
			if (fields.TryGetValue(t, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			// A private field is copied only when its class is in this assembly: private fields
			// marked SerializeField in game classes, which Unity copies, keep their constructor
			// values in a clone, as do fields of custom Serializable classes, since Serializable
			// below only accepts value types, strings, Objects, and arrays and lists of these.
			for (Type x = t; x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
				foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)
						&& (f.IsPublic || x.Assembly == typeof(Object).Assembly)) l.Add(f);
			return fields[t] = l.ToArray();
		}
		static bool Serializable (Type t) {
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
		}
		static object CopyValue (object v, Dictionary<Object, Object> map) {
			Object o = v as Object;
			Object n;
			if ((object)o != null) return map.TryGetValue(o, out n) ? n : o;
			Array a = v as Array;
			if (a != null) {
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			IList l = v as IList;
			if (l != null) {
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(CopyValue(e, map));
				return r;
			}
			return v;
		}
	}
}
