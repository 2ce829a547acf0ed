// Stand-in for Unity's audio (UnityEngine: AudioSource, AudioClip): nothing is heard; a source keeps its clip, volume, loop and play state.
namespace UnityEngine {
	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		public float time;
		bool mPlaying;

		public bool isPlaying {
			get { return mPlaying; }
		}

		public void Play() { mPlaying = true; }

		public void Stop() {
			mPlaying = false;
			time = 0f;
		}

		public void Pause() { mPlaying = false; }
	}
}
