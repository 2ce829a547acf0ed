// Stand-in for Unity's physics bodies (UnityEngine: Rigidbody, ForceMode, RigidbodyConstraints, Physics): no contacts are detected; each fixed step a free top-level body integrates gravity, forces, drag and spin into its transform.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1 }

	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32 }

	public class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The first Rigidbody on t or above it (inactive objects too).
		internal static Rigidbody BodyOf(Transform t) {
			for (; t != null; t = t.parent) {
				Rigidbody b = t.GetComponent<Rigidbody>();
				if (b != null) return b;
			}
			return null;
		}
	}

	public class Rigidbody : Component {
		static List<Rigidbody> all = new List<Rigidbody>();

		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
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
			foreach (Rigidbody b in all.ToArray()) {
				if (b && !b.gameObject.asset && b.gameObject.activeInHierarchy && !b.isKinematic && Physics.BodyOf(b.transform.parent) == null) {
					b.Step(dt);
				}
				b.mDv = Vector3.zero;
			}
		}

		void Step(float dt) {
			Vector3 v = velocity + mDv;
			v += Physics.gravity * dt;
			v = v * (1f / (1f + drag * dt));
			Vector3 w = angularVelocity * (1f / (1f + angularDrag * dt));
			int c = (int)constraints;
			if ((c & 2) != 0) v.x = 0f;
			if ((c & 4) != 0) v.y = 0f;
			if ((c & 8) != 0) v.z = 0f;
			if ((c & 16) != 0) w.x = 0f;
			if ((c & 32) != 0) w.y = 0f;
			if ((c & 64) != 0) w.z = 0f;
			float m = w.magnitude;
			if (m > maxAngularVelocity) {
				w = w * (maxAngularVelocity / m);
				m = maxAngularVelocity;
			}
			velocity = v;
			angularVelocity = w;
			Transform t = transform;
			t.position = t.position + v * dt;
			if (m > 0f) t.rotation = Quaternion.AngleAxis(m * dt * 57.29578f, w / m) * t.rotation;
		}
	}
}
