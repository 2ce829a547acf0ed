// Stand-in for NGUI's UITweener, TweenPosition and TweenScale: linear tweens from `from` to `to` over duration, played once, advanced in Update.
using UnityEngine;

public class UITweener : MonoBehaviour {
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	[System.NonSerialized] float mFactor = 0f;
	[System.NonSerialized] int mDir = 1;

	void Update () {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += (duration > 0f ? dt / duration : 1000f) * mDir;
		// Only NGUI's Once style is played: the tween stops at either end, with no Loop or
		// PingPong, animation curve, delay or onFinished callbacks.
		if (mFactor > 1f || mFactor < 0f) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			return;
		}
		Sample(mFactor, false);
	}

	public void Sample (float factor, bool isFinished) { OnUpdate(factor, isFinished); }

	protected virtual void OnUpdate (float factor, bool isFinished) { }

	public void PlayForward () { Play(true); }

	public void Play (bool forward) {
		mDir = forward ? 1 : -1;
		enabled = true;
	}

	public void ResetToBeginning () {
		mFactor = mDir < 0 ? 1f : 0f;
		Sample(mFactor, false);
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
