using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MonoBehvaiour that manage the background music and millistinct sounds.
/// </summary>
public class AudioManager : GlobalSingleton<AudioManager>
{
	/// <summary>
	/// The avaiable sounds
	/// </summary>
	private Dictionary<string, AudioSource> mSounds = new Dictionary<string, AudioSource>();

    /// <summary>
    /// The AudioSource of background music
    /// </summary>
    private AudioSource mMusic;

    /// <summary>
    /// Determine if the music is enabled
    /// </summary>
    private bool mIsMusicOn = true;
	
	/// <summary>
    /// Determine if the sound is enabled
	/// </summary>
	private bool mIsSoundOn = true;

    /// <summary>
    /// Determine if any audio may be played
    /// </summary>
    private bool mIsAudioEnabled = true;

    void Start()
    {
        // The saved settings default to on. They are read before the audio-enabled check, so the
        // getters reflect them either way.
        mIsMusicOn = Tools.GetBool(PrefsKey.MUSIC, true);
        mIsSoundOn = Tools.GetBool(PrefsKey.SOUND, true);
        
        if (!mIsAudioEnabled) 
        {
            return;
        }

        // Reuses an AudioSource already on this object for music, and only adds one if none
        // exists.
        if (audio == null)
        {
            mMusic = mGO.AddComponent<AudioSource>();
        }
        else
        {
            mMusic = mGO.GetComponent<AudioSource>();
        }
    }
    
    #region Music

    /// <summary>  
    /// When value is true, Turn on the background music. When value is false, close the background music.  
    /// </summary>
    public bool isMusicOn
    {
        get { return mIsMusicOn; }
        set
        {
            mIsMusicOn = value;
            Tools.SetBool(PrefsKey.MUSIC, mIsMusicOn);

            // Turning music on does not start it; a later PlayMusic call is needed.
            if (mIsAudioEnabled && mMusic != null && !value)
            {
                mMusic.Stop();
            }
        }
    }

    /// <summary>  
    /// Play background music with the specified volume.
    /// </summary>
    public void PlayMusic(string aName = null, float volume = 1)
    {
        if (!mIsMusicOn || !mIsAudioEnabled || mMusic == null)
		{
			return;
		}

		// A null name resumes or keeps the current clip. A name loads it from Resources under
		// Audio/Music and loops it.
		if (aName != null)
		{
            mMusic.Stop();
            mMusic.clip = Resources.Load<AudioClip>(ResPath.MUSIC + aName);
            mMusic.loop = true;
            mMusic.playOnAwake = false;
            mMusic.priority = 64;
        }

        if (mIsMusicOn && !mMusic.isPlaying)
        {
            mMusic.Play();
        }

        // The volume is applied even when the music was already playing.
        mMusic.volume = volume;
    }

    /// <summary>
    /// Play background music with the specified volume.
    /// </summary>
    public void PlayMusic(float volume)
    {
        PlayMusic(null, volume);
    }

    /// <summary>
    /// Set the volume of the background music.
    /// </summary>
    public void SetMusicVolume(float volume, string aName = null)
    {
        if (!mIsMusicOn || !mIsAudioEnabled || mMusic == null)
        {
            return;
        }

        mMusic.volume = volume;
    }

    /// <summary>
    /// Stop background music.
    /// </summary>
    public void StopMusic()
    {
        if (!mIsAudioEnabled || mMusic == null)
		{
			return;
		}
		
		mMusic.Stop();
    }

    /// <summary>
    /// Pause background music.
    /// </summary>
    public void PauseMusic()
    {
        if (!mIsMusicOn || !mIsAudioEnabled || mMusic == null)
        {
            return;
        }

        mMusic.Pause();
    }

    #endregion

    #region Sound

    /// <summary>  
    /// When value is true, Turn on the sound. When value is false, close the sound.  
    /// </summary>
    public bool isSoundOn
	{
        get { return mIsSoundOn; }
		set
        {
            mIsSoundOn = value;
            Tools.SetBool(PrefsKey.SOUND, mIsSoundOn);

            if (!value && mIsAudioEnabled)
            {
				// Turning sound off stops every cached sound. Turning it on restarts none.
				foreach (AudioSource m in mSounds.Values)
                {
                    m.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Play sound by the specified name, volume, time and loop.
    /// </summary>
    public void PlaySound(string sName, float volume, float time, bool loop = false)
    {
		if (!mIsSoundOn || !mIsAudioEnabled || sName == null)
        {
			return;
		}

		AudioSource m;

        // Each sound name gets its own AudioSource, cached for reuse. One name therefore cannot
        // overlap with itself; replaying it restarts it.
        if (mSounds.TryGetValue(sName, out m))
        {
            // A looping sound that is already playing is left running, at its own time, instead of
            // restarting.
            if (!loop || !m.isPlaying)
            {
                m.Play();
            }
            else
            {
                time = m.time;
            }
        }
        else
        {
            m = mGO.AddComponent<AudioSource>();
            m.clip = Resources.Load<AudioClip>(ResPath.SOUND + sName);
            m.playOnAwake = false;

            m.Play();
            mSounds.Add(sName, m);
        }

        m.loop = loop;
        m.volume = volume;
        // Seeking happens after Play, so playback starts at the given time in seconds.
        m.time = time;
    }

    /// <summary>
    /// Plays the sound.
    /// </summary>
    public void PlaySound(string sName)
	{
	    PlaySound(sName, 1, 0, false);
	}

    /// <summary>
    /// Plays the sound with the specified volume.
    /// </summary>
    public void PlaySound(string sName, float volume)
	{
        PlaySound(sName, volume, 0, false);
	}

    /// <summary>
    /// Change the volume of the specified sound.
    /// </summary>
    public void SetSoundVolume(string sName, float volume)
    {
        if (!mIsSoundOn || !mIsAudioEnabled || sName == null)
        {
            return;
        }

        AudioSource m;

        if (mSounds.TryGetValue(sName, out m))
        {
            m.volume = volume;
        }
    }

    /// <summary>
    /// Stops the sound with the specified name.
    /// </summary>
    public void StopSound(string sName)
    {
        AudioSource m;

		// Stopping works even when sound is off, unlike StopAllSounds.
		if (mIsAudioEnabled && sName != null && mSounds.TryGetValue(sName, out m))
		{
			m.Stop();
		}
    }

    /// <summary>
    /// Stop all of the sounds.
    /// </summary>
    public void StopAllSounds()
    {
        if (!mIsSoundOn || !mIsAudioEnabled)
        {
            return;
        }

        foreach (AudioSource m in mSounds.Values)
        {
            m.Stop();
        }
    }

    #endregion

    public static void TryStopMusic()
    {
        if (Instance)
        {
            Instance.StopMusic();
        }
    }

    public static void TryStopAllSounds()
    {
        if (Instance)
        {
            Instance.StopAllSounds();
        }
    }
}
