// Stand-in for Unity's colliders, collisions and joints (UnityEngine): they hold their values (a static box is a floor to PhysicsBodies); contacts are not reported, the host sends OnCollisionEnter(Collision)/OnTriggerEnter(Collider) itself.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider {
		public Vector3 center;
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;

		public ContactPoint(Vector3 point, Vector3 normal) {
			this.point = point;
			this.normal = normal;
		}
	}

	// What a receiver of OnCollisionEnter is told about the other object it touched.
	public class Collision {
		public Collision(GameObject gameObject, params ContactPoint[] contacts) {
			this.gameObject = gameObject;
			this.contacts = contacts;
		}

		public GameObject gameObject { get; private set; }
		public ContactPoint[] contacts { get; private set; }
	}

	public struct JointSpring {
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct JointLimits {
		public float min;
		public float max;
		public float minBounce;
		public float maxBounce;
	}

	public class Joint : Component {
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = new Vector3(1f, 0f, 0f);
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
		public bool enableCollision;
	}

	public class HingeJoint : Joint {
		public bool useSpring;
		public JointSpring spring;
		public bool useMotor;
		public bool useLimits;
		public JointLimits limits;
	}
}
