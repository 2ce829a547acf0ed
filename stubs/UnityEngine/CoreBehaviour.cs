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
			bool w = awoken && en && !dead && go.activeInHierarchy;
			if (w == on) return;
			on = w;
			if (!go.activeInHierarchy) Host.StopCoroutines(this, null);
			Host.Send(this, w ? "OnEnable" : "OnDisable", null);
		}


		public void Invoke (string m, float t) { InvokeRepeating(m, t, 0); }
		public void InvokeRepeating (string m, float t, float rate) {
			Host.invokes.Add(new Host.Inv { b = this, name = m, at = Host.time + t, rep = rate });
		}
		public void CancelInvoke () { Host.Cancel(this, null); }
		public void CancelInvoke (string m) { Host.Cancel(this, m); }
		public bool IsInvoking (string m) { return Host.invokes.Exists(v => (object)v.b == this && v.name == m); }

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
		public Coroutine StartCoroutine (string m, object v = null) {
			Host.Msg x = Host.Method(GetType(), m);
			IEnumerator e = x == null ? null : Host.Call(this, x, v) as IEnumerator;
			if (e == null) return null;
			Coroutine c = StartCoroutine(e);
			if (c != null) c.name = m;
			return c;
		}
		public void StopCoroutine (string m) { Host.StopCoroutines(this, c => c.name == m); }
		public void StopCoroutine (IEnumerator e) { Host.StopCoroutines(this, c => c.e == e); }
		public void StopCoroutine (Coroutine r) { Host.StopCoroutines(this, c => c == r); }
		public void StopAllCoroutines () { Host.StopCoroutines(this, null); }
	}

	public class YieldInstruction {}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour b;
		internal IEnumerator e;
		internal string name;
		internal Coroutine parent;
		internal bool done;
		internal int kind, frame;	// kind 1: next frame / seconds, 2: fixed step, 3: end of frame, 4: nested coroutine
		internal double until;
		internal Coroutine () {}
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float s;
		public WaitForSeconds (float seconds) { s = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public sealed class WaitForFixedUpdate : YieldInstruction {}
}
