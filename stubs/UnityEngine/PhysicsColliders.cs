// Stand-in for Unity's colliders, collisions and joints (UnityEngine): they hold their values; contacts are not detected, the host sends OnCollisionEnter(Collision)/OnTriggerEnter(Collider) itself.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get { return Physics.BodyOf(transform); }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;

		public ContactPoint(Vector3 point, Vector3 normal) {
			this.point = point;
			this.normal = normal;
			thisCollider = null;
			otherCollider = null;
		}
	}

	// What a receiver of OnCollisionEnter is told about the other object it touched.
	public class Collision {
		public Collision(GameObject gameObject, params ContactPoint[] contacts) : this(gameObject, Vector3.zero, contacts) {
		}

		public Collision(GameObject gameObject, Vector3 relativeVelocity, params ContactPoint[] contacts) {
			this.gameObject = gameObject;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; private set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Collider collider {
			get { return gameObject.GetComponent<Collider>(); }
		}

		public Rigidbody rigidbody {
			get { return Physics.BodyOf(gameObject.transform); }
		}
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
		public Vector3 connectedAnchor;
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
