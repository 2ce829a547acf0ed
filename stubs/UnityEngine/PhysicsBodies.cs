// Stand-in for Unity's physics bodies (UnityEngine: Rigidbody, ForceMode, RigidbodyConstraints): no contacts are reported; each fixed step a free top-level body integrates gravity, forces, drag and spin into its transform, and its colliders do not pass down through the top of a static box collider.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1 }

	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	public class Rigidbody : Component {
		static List<Rigidbody> all = new List<Rigidbody>();
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float angularDrag = 0.05f;

		public float mass = 1f;
		public float drag = 0f;
		public float maxAngularVelocity = 7f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 mDv;	// velocity change from forces and impulses, applied at the next step

		public Rigidbody() {
			all.Add(this);
		}

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			switch (mode) {
			case ForceMode.Force: mDv += force * (Time.fixedDeltaTime / mass); break;
			case ForceMode.Impulse: mDv += force / mass; break;
			}
		}

		internal static void SimulateAll(float dt) {
			all.RemoveAll(b => !b);
			List<BoxCollider> floors = new List<BoxCollider>();
			foreach (GameObject g in Host.objects) {
				// NGUI's event colliders on the UI layer (5) take no part.
				BoxCollider c = g.activeInHierarchy && g.layer != 5 ? g.GetComponent<BoxCollider>() : null;
				if (c != null && c.enabled && !Attached(g.transform)) floors.Add(c);
			}
			foreach (Rigidbody b in all) {
				if (!b.gameObject.asset && b.gameObject.activeInHierarchy && !b.isKinematic && !Attached(b.transform.parent)) {
					b.Step(dt, floors);
				}
				b.mDv = Vector3.zero;
			}
		}

		// Whether t or any object above it has a Rigidbody (inactive objects too).
		static bool Attached(Transform t) {
			for (; t != null; t = t.parent) {
				if (t.GetComponent<Rigidbody>() != null) return true;
			}
			return false;
		}

		void Step(float dt, List<BoxCollider> floors) {
			List<Collider> parts = new List<Collider>(GetComponentsInChildren<Collider>());
			parts.RemoveAll(c => !c.enabled);
			List<float> before = parts.ConvertAll(c => c.transform.position.y);
			Vector3 v = velocity + mDv;
			v += gravity * dt;
			v = v * (1f / (1f + drag * dt));
			Vector3 w = angularVelocity * (1f / (1f + angularDrag * dt));
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			float m = w.magnitude;
			if (m > maxAngularVelocity) {
				w = w * (maxAngularVelocity / m);
				m = maxAngularVelocity;
			}
			velocity = v;
			angularVelocity = w;
			Transform t = transform;
			t.position = t.position + v * dt;
			if (m > 0f) t.rotation = Quaternion.AngleAxis(m * dt * Mathf.Rad2Deg, w / m) * t.rotation;

			// A part that was on or above a floor's top, within its extent, is lifted back onto it,
			// and the body stops falling and turning there.
			float lift = 0f;
			foreach (BoxCollider f in floors) {
				Vector3 lo = f.transform.TransformPoint(f.center - f.size * 0.5f), hi = f.transform.TransformPoint(f.center + f.size * 0.5f);
				for (int i = 0; i < parts.Count; i++) {
					Vector3 p = parts[i].transform.position;
					if (p.x >= lo.x && p.x <= hi.x && p.z >= lo.z && p.z <= hi.z && before[i] >= hi.y - 1e-4f) lift = Mathf.Max(lift, hi.y - p.y);
				}
			}
			if (lift > 0f) {
				t.position = t.position + new Vector3(0f, lift, 0f);
				if (velocity.y < 0f) velocity.y = 0f;
				angularVelocity = Vector3.zero;
			}
		}
	}
}
