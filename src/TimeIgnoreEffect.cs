using UnityEngine;

/// <summary>
/// Particle effect stepped by hand on unscaled time, so it plays while timeScale is 0 (as
/// EffectGold.PlayIgnoreTimeScale does).
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class TimeIgnoreEffect : MonoBehaviour
{
	private ParticleSystem mPS;
	private bool mIsPlaying;
	private bool mIsFirstFrame;

	private void LateUpdate()
	{
		if (mIsPlaying)
		{
			// The frame that started playback does not count its time.
			if (mIsFirstFrame)
			{
				mIsFirstFrame = false;
				return;
			}
			mPS.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}

	private void Init()
	{
		if (mPS == null)
		{
			mPS = GetComponent<ParticleSystem>();
		}
	}

	public void PlayIgnoreTime()
	{
		Init();
		mPS.Simulate(0, true, true);
		mIsPlaying = true;
		mIsFirstFrame = true;
	}

	public void Clear()
	{
		Init();
		mIsPlaying = false;
		mPS.Stop(true);
		mPS.Clear(true);
	}
}
