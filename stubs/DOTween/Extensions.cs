// Stand-in for DOTween (DG.Tweening): fluent settings and the Transform/Rigidbody shortcuts.
using UnityEngine;

namespace DG.Tweening {
	public static class TweenSettingsExtensions {
		public static T SetDelay<T>(this T t, float delay) where T : Tween {
			t.delay = delay;
			return t;
		}
		public static T SetLoops<T>(this T t, int loops) where T : Tween {
			return t.SetLoops(loops, t.loopType);
		}
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
			t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween {
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween {
			t.onStart = action;
			return t;
		}
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween {
			t.onUpdate = action;
			return t;
		}
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions {
		static float Get(Vector3 v, int axis) {
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}
		static Vector3 With(Vector3 v, int axis, float x) {
			if (axis == 0) v.x = x;
			else if (axis == 1) v.y = x;
			else v.z = x;
			return v;
		}
		static Tweener Axis(Transform t, bool local, int a, float end, float duration) {
			if (local) return DOTween.Make<float>(() => Get(t.localPosition, a), x => t.localPosition = With(t.localPosition, a, x), end, duration, Mathf.LerpUnclamped, t);
			return DOTween.Make<float>(() => Get(t.position, a), x => t.position = With(t.position, a, x), end, duration, Mathf.LerpUnclamped, t);
		}
		static Tweener Axis(Rigidbody b, int a, float end, float duration) {
			return DOTween.Make<float>(() => Get(b.position, a), x => b.position = With(b.position, a, x), end, duration, Mathf.LerpUnclamped, b);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			return DOTween.Make(() => target.localScale, x => target.localScale = x, endValue, duration, Vector3.LerpUnclamped, target);
		}
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
			return DOTween.Make(() => target.position, x => target.position = x, endValue, duration, Vector3.LerpUnclamped, target);
		}
		public static Tweener DOMoveX(this Transform target, float endValue, float duration) { return Axis(target, false, 0, endValue, duration); }
		public static Tweener DOMoveY(this Transform target, float endValue, float duration) { return Axis(target, false, 1, endValue, duration); }
		public static Tweener DOMoveZ(this Transform target, float endValue, float duration) { return Axis(target, false, 2, endValue, duration); }
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) {
			return DOTween.Make(() => target.localPosition, x => target.localPosition = x, endValue, duration, Vector3.LerpUnclamped, target);
		}
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) { return Axis(target, true, 0, endValue, duration); }
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) { return Axis(target, true, 1, endValue, duration); }
		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) { return Axis(target, true, 2, endValue, duration); }

		// LocalAxisAdd turns by endValue (euler degrees) about the target's own axes; Fast goes to the rotation endValue.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			Quaternion goal = Quaternion.Euler(endValue);
			return DOTween.Make(() => target.rotation, x => target.rotation = x, goal, duration, (s, e, f) =>
				mode == RotateMode.LocalAxisAdd ? s * Quaternion.Euler(endValue * f) : Quaternion.LerpUnclamped(s, e, f), target);
		}

		public static int DOKill(this Component target, bool complete = false) {
			return DOTween.Kill(target, complete);
		}

		/// <summary>
		/// This stub sets Rigidbody.position directly, where DOTween moves the body through
		/// Rigidbody.MovePosition; the per-axis Rigidbody shortcuts below do the same.
		/// </summary>
		public static Tweener DOMove(this Rigidbody target, Vector3 endValue, float duration) {
			return DOTween.Make(() => target.position, x => target.position = x, endValue, duration, Vector3.LerpUnclamped, target);
		}
		public static Tweener DOMoveX(this Rigidbody target, float endValue, float duration) { return Axis(target, 0, endValue, duration); }
		public static Tweener DOMoveY(this Rigidbody target, float endValue, float duration) { return Axis(target, 1, endValue, duration); }
		public static Tweener DOMoveZ(this Rigidbody target, float endValue, float duration) { return Axis(target, 2, endValue, duration); }
	}
}
