// Stand-in for Unity's Behaviour and MonoBehaviour (UnityEngine): enabled, lifecycle state, Invoke and coroutines.
using System.Collections;

namespace UnityEngine {
	public class Behaviour : Component {
		internal bool en = true;
		public bool enabled {
			get { return en; }
			set {
				if (en == value) return;
				en = value;
				if (this is MonoBehaviour) ((MonoBehaviour)this).Wake();
			}
		}
		public bool isActiveAndEnabled { get { return en && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, on, started;

		// Awake once active, then OnEnable/OnDisable as enabled and activeInHierarchy change.
		internal void Wake () {
			if (dead || go.asset || Host.mode != 0) return;
			if (!awoken && go.activeInHierarchy) { awoken = true; Host.Send(this, "Awake", null); }
			bool w = awoken && en && go.activeInHierarchy;
			if (w == on) return;
			on = w;
			if (!go.activeInHierarchy) Host.StopCoroutines(this, null);
			Host.Send(this, w ? "OnEnable" : "OnDisable", null);
		}

		public void Invoke (string m, float t) {
			Host.invokes.Add(new Host.Inv { b = this, name = m, at = Host.time + t });
		}
		public void CancelInvoke (string m) { Host.Cancel(this, m); }

		public Coroutine StartCoroutine (IEnumerator e) {
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { b = this, e = e };
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}
		public void StopCoroutine (Coroutine r) { Host.StopCoroutines(this, c => c == r); }
	}

	public sealed class Coroutine {
		internal MonoBehaviour b;
		internal IEnumerator e;
		internal bool done;
		internal int frame;
		internal Coroutine () {}
	}
}
