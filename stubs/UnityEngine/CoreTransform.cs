// Stand-in for Unity's Transform (UnityEngine): hierarchy and local/world position, rotation and scale through the parent chain.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform p;
		internal List<Transform> ch = new List<Transform>();
		internal Transform () {}

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent (Transform t, bool worldPositionStays) {
			Vector3 pos = position, s = lossyScale;
			Quaternion rot = rotation;
			if ((object)p != null) p.ch.Remove(this);
			p = t;
			if ((object)t != null) t.ch.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = (object)t == null ? s : Div(s, t.lossyScale);
			}
			go.Refresh();
		}
		public Transform root { get { return (object)p == null ? this : p.root; } }
		public int childCount { get { return ch.Count; } }
		public Transform GetChild (int i) { return ch[i]; }
		// Finds a child by name or by a path of names separated by '/' (inactive ones too).
		public Transform Find (string name) {
			Transform t = this;
			foreach (string s in name.Split('/')) {
				Transform f = null;
				foreach (Transform c in t.ch) if (c.go.n == s) { f = c; break; }
				if ((object)f == null) return null;
				t = f;
			}
			return t;
		}

		public Vector3 position {
			get { return (object)p == null ? localPosition : p.TransformPoint(localPosition); }
			set { localPosition = (object)p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return (object)p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = (object)p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 lossyScale { get { return (object)p == null ? localScale : Vector3.Scale(p.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint (Vector3 v) {
			v = localRotation * Vector3.Scale(localScale, v) + localPosition;
			return (object)p == null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint (Vector3 v) {
			if ((object)p != null) v = p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}
		public Vector3 TransformDirection (Vector3 v) { return rotation * v; }
		public void LookAt (Vector3 w) { rotation = Quaternion.LookRotation(w - position, Vector3.up); }

		static Vector3 Div (Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
