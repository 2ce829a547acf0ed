// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, played on their own timelines.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core.Easing;

namespace DG.Tweening {
	public abstract class Tween {
		public object target;
		internal float delay, duration, position, elapsedDelay;
		internal int loops = 1, completedLoops;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate, active = true, started, delayDone, inLoop, completeFired, paused;
		internal Sequence sequence;
		internal TweenCallback onStart, onUpdate, onComplete;

		internal abstract void Startup();
		// Plays the current loop from 'from' to 'to' (loop-local time); incl: 'from' itself not yet played.
		internal abstract void Render(float from, float to, bool incl);
		internal virtual void Rewind() { }

		public float Delay() { return delay; }

		public void Pause() { paused = true; }

		public void Play() { paused = false; }

		public void Kill(bool complete = false) {
			if (!active) return;
			if (complete && loops != -1) {
				if (!started) {
					started = true;
					Startup();
				}
				completedLoops = loops - 1;
				Render(position, duration, !inLoop);
				active = false;
				Fire(onComplete);
			}
			active = false;
		}

		// Destroyed Unity targets kill their tweens silently, as DOTween's safe mode does.
		internal bool Dead() {
			Object o = target as Object;
			return (object)o != null && !o;
		}

		// Like DOTween's safe mode, a failing callback doesn't stop the other tweens; the host records it.
		internal static void Fire(TweenCallback cb) {
			if (cb == null) return;
			try {
				cb();
			} catch (System.Exception e) {
				Host.Error(e);
			}
		}

		bool Begin() {
			if (started) return true;
			started = true;
			Startup();
			Fire(onStart);
			return active;
		}

		// One update of a standalone tween by dt seconds.
		internal void Step(float dt) {
			if (Dead()) {
				active = false;
				return;
			}
			if (!delayDone) {
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				delayDone = true;
			}
			if (!Begin()) return;
			float from = position;
			position += dt;
			bool done = false;
			while (true) {
				if (position < duration) {
					Render(from, position, !inLoop);
					inLoop = true;
					break;
				}
				Render(from, duration, !inLoop);
				inLoop = true;
				if (!active) return;
				if (loops != -1 && completedLoops + 1 >= loops) {
					position = duration;
					done = true;
					break;
				}
				completedLoops++;
				position -= duration;
				from = 0;
				inLoop = false;
				Rewind();
				if (duration <= 0) {
					position = 0;
					break;
				}
			}
			if (!active) return;
			Fire(onUpdate);
			if (done && active) {
				active = false;
				Fire(onComplete);
			}
		}

		// Moves a tween nested in a Sequence to local time t (0 .. duration * loops).
		internal void Goto(float t) {
			if (Dead()) {
				active = false;
				return;
			}
			if (!Begin()) return;
			bool end = t >= duration * loops;
			completedLoops = end ? loops - 1 : (duration > 0 ? (int)(t / duration) : 0);
			float to = end ? duration : t - completedLoops * duration;
			Render(to < position ? 0 : position, to, !inLoop);
			inLoop = true;
			position = to;
			if (!active) return;
			Fire(onUpdate);
			if (end && !completeFired) {
				completeFired = true;
				Fire(onComplete);
			}
		}
	}

	public abstract class Tweener : Tween {
	}

	class ValueTweener<T> : Tweener {
		DOGetter<T> getter;
		DOSetter<T> setter;
		T start, end;
		System.Func<T, T, float, T> lerp;

		internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, System.Func<T, T, float, T> lerp) {
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.lerp = lerp;
		}

		internal override void Startup() {
			try {
				start = getter();
			} catch (System.Exception) {
				active = false;
			}
		}

		internal override void Render(float from, float to, bool incl) {
			if (!active) return;
			// LoopType.Incremental plays here like Restart, with the same start and end on every
			// loop, whereas DOTween moves the end value further by the change on each loop.
			float t = loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? duration - to : to;
			float f = duration > 0 ? EaseManager.Evaluate(ease, null, t, duration, 1.70158f, 0) : 1;
			try {
				setter(lerp(start, end, f));
			} catch (System.Exception) {
				active = false;
			}
		}
	}

	public class Sequence : Tween {
		class Item {
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}
		List<Item> items = new List<Item>();

		public Sequence Append(Tween t) {
			Item it = new Item();
			it.at = duration + t.delay;
			it.tween = t;
			items.Add(it);
			t.sequence = this;
			t.delay = 0;
			t.delayDone = true;
			if (t.loops == -1) t.loops = 1;
			duration = Mathf.Max(duration, it.at + t.duration * t.loops);
			return this;
		}

		public Sequence AppendInterval(float interval) {
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback) {
			Item it = new Item();
			it.at = duration;
			it.callback = callback;
			items.Add(it);
			return this;
		}

		internal override void Startup() { }

		internal override void Render(float from, float to, bool incl) {
			for (int i = 0; i < items.Count && active; i++) {
				Item it = items[i];
				if (it.callback != null) {
					if ((incl ? it.at >= from : it.at > from) && it.at <= to) Fire(it.callback);
					continue;
				}
				Tween t = it.tween;
				float end = it.at + t.duration * t.loops;
				if (t.active && to >= it.at && (incl ? end >= from : end > from)) t.Goto(Mathf.Min(to, end) - it.at);
			}
		}

		internal override void Rewind() {
			for (int i = 0; i < items.Count; i++) {
				Tween t = items[i].tween;
				if (t == null) continue;
				t.completeFired = false;
				t.inLoop = false;
				t.position = 0;
			}
		}
	}
}
