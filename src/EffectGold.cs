/*
 * Plays a particle burst and, after delay seconds, pulls every live particle back to the origin
 * over lifeTime - delay seconds on an ease-in curve. Play runs on scaled time: it Invokes Reverse
 * to snapshot positions, and LateUpdate then interpolates and finally calls Clear.
 * PlayIgnoreTimeScale instead advances the system by hand with unscaled time, so it keeps running
 * when Time.timeScale is 0.
 */
using UnityEngine;

public class EffectGold : MonoBehaviour
{
	private ParticleSystem mPS;
	private ParticleSystem.Particle[] mParr;
	private Vector3[] mPoses;

	private int mI;
	private int mL;

	public float lifeTime = 1.4f;
	public float delay = 1.0f;

	private bool mIsReversed;
	private float mTime;
	private float mT;

	private bool mIsFirstFrame;
	private bool mIsIgnoreTimeScale;
	private float mPassedTime;

	private void Awake()
	{
		Init();
	}

	private void LateUpdate()
	{
		if (!mIsIgnoreTimeScale && mIsReversed && mPS.isPlaying)
		{
			mTime += Time.deltaTime;
			// With the defaults, lifeTime - delay is 0.4 s; at mTime 0.2, mT is 0.5 and Ease gives
			// about 0.29 of the way to the origin.
			mT = mTime / (lifeTime - delay);
			if (mT > 1)
			{
				Clear();
				return;
			}
			else
			{
				mI = 0; mL = mPS.GetParticles(mParr);
				while (mI < mL)
				{
					mParr[mI].position = Vector3.Lerp(mPoses[mI], Vector3.zero, Ease(mT));
					mI++;
				}
				mPS.SetParticles(mParr, mL);
			}
		}
		if (mIsIgnoreTimeScale)
		{
			if (mIsFirstFrame)
			{
				mIsFirstFrame = false;
				return;
			}
			mPassedTime += Time.unscaledDeltaTime;
			mTime += Time.unscaledDeltaTime;
			mPS.Simulate(Time.unscaledDeltaTime, true, false);
			if (!mIsReversed && mPassedTime > delay)
			{
				Reverse();
				// Keeps the time already past delay: if mPassedTime reaches 1.03 with delay 1.0,
				// the return starts at 0.03.
				mTime = mPassedTime - delay;
			}
			if (mIsReversed)
			{
				mT = mTime / (lifeTime - delay);
				if (mT > 1)
				{
					// Unlike the scaled path, nothing is cleared here; the particles stay until
					// StopIgnorePlay.
					return;
				}
				else
				{
					mI = 0; mL = mPS.GetParticles(mParr);
					while (mI < mL)
					{
						mParr[mI].position = Vector3.Lerp(mPoses[mI], Vector3.zero, Ease(mT));
						mI++;
					}
					mPS.SetParticles(mParr, mL);
				}
			}
		}
	}

	private void Init()
	{
		if (mPS == null)
		{
			mPS = GetComponent<ParticleSystem>();
			mParr = new ParticleSystem.Particle[mPS.maxParticles];
			mPoses = new Vector3[mParr.Length];
		}
	}

	public void Play()
	{
		Init();
		mIsIgnoreTimeScale = false;
		if (mPS.isStopped)
		{
			mPS.Play(true);

			mIsReversed = false;
			Invoke("Reverse", delay);
		}
	}

	private void Reverse()
	{
		mIsReversed = true;
		mTime = 0;

		mI = 0; mL = mPS.GetParticles(mParr);
		while (mI < mL)
		{
			mPoses[mI] = mParr[mI].position;
			mI++;
		}
	}

	private float Ease(float t)
	{
		return 1 - Mathf.Cos(t * Mathf.PI * 0.5f);
	}

	public void Clear()
	{
		mIsReversed = false;
		mPS.Stop(true);
		mPS.Clear(true);
	}

	public void PlayIgnoreTimeScale()
	{
		Init();
		mPS.Simulate(0, true, true);
		mIsIgnoreTimeScale = true;
		mIsReversed = false;
		mIsFirstFrame = true;
		mPassedTime = 0;
	}

	public void StopIgnorePlay()
	{
		mIsIgnoreTimeScale = false;
		Clear();
	}
}
