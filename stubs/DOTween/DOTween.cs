// Stand-in for DOTween (DG.Tweening): enums, delegates, DOTween entry points and the hidden updater.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack }
	/// <summary>
	/// Only Yoyo is declared here; DOTween's own LoopType also has Restart, its default, and
	/// Incremental.
	/// </summary>
	public enum LoopType { Yoyo = 1 }
	public enum RotateMode { Fast, LocalAxisAdd }
	public delegate void TweenCallback();
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T pNewValue);
	public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

	public static class DOTween {
		static DOTweenComponent component;
		internal static List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// This stub takes no settings and returns nothing, unlike DOTween.Init, which takes
		/// optional settings and returns an init object.
		/// </summary>
		public static void Init() { Ensure(); }

		public static Sequence Sequence() {
			Sequence s = new Sequence();
			Add(s);
			return s;
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
			return Make(getter, setter, endValue, duration, Mathf.LerpUnclamped, null);
		}
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) {
			return Make(getter, setter, endValue, duration, (a, b, f) => (int)System.Math.Round(a + (b - a) * f), null);
		}
		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
			return Make(getter, setter, endValue, duration, Color.LerpUnclamped, null);
		}

		internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, System.Func<T, T, float, T> lerp, object target) {
			ValueTweener<T> t = new ValueTweener<T>(getter, setter, end, lerp);
			t.duration = duration;
			t.target = target;
			Add(t);
			return t;
		}

		static void Add(Tween t) {
			Ensure();
			tweens.Add(t);
		}

		// The updater lives on a hidden DontDestroyOnLoad object; if it was destroyed (host reset) a new one
		// is made and the old tweens are dropped.
		static void Ensure() {
			if (component) return;
			tweens = new List<Tween>();
			GameObject go = new GameObject("[DOTween]");
			Object.DontDestroyOnLoad(go);
			component = go.AddComponent<DOTweenComponent>();
		}

		// Tweens created during this pass (e.g. in callbacks) wait for the next update.
		internal static void Update() {
			float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
			List<Tween> list = tweens;
			Tween[] now = list.ToArray();
			for (int i = 0; i < now.Length; i++) {
				Tween t = now[i];
				if (t.active && t.sequence == null && !t.paused) t.Step(t.isIndependentUpdate ? udt : dt);
			}
			list.RemoveAll(t => !t.active || t.sequence != null);
		}

		internal static int Kill(object target, bool complete) {
			int n = 0;
			Tween[] now = tweens.ToArray();
			for (int i = 0; i < now.Length; i++) {
				Tween t = now[i];
				if (t.active && t.sequence == null && t.target == target) {
					t.Kill(complete);
					n++;
				}
			}
			return n;
		}
	}

	class DOTweenComponent : MonoBehaviour {
		void Update() {
			DOTween.Update();
		}
	}
}
