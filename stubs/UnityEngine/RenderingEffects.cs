// Stand-in for Unity's particles and animation (UnityEngine: ParticleSystem, Animator): nothing is emitted or animated; a particle system keeps its play state and particles.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
		}

		public int maxParticles = 1000;
		public float time;
		Particle[] mParticles = new Particle[0];
		bool mPlaying;
		bool mPaused;

		public bool isPlaying { get { return mPlaying; } }
		public bool isStopped { get { return !mPlaying && !mPaused; } }
		public int particleCount { get { return mParticles.Length; } }

		ParticleSystem[] Systems(bool withChildren) {
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
		}

		public void Play(bool withChildren = true) {
			foreach (ParticleSystem p in Systems(withChildren)) {
				p.mPlaying = true;
				p.mPaused = false;
			}
		}

		public void Stop(bool withChildren = true) {
			foreach (ParticleSystem p in Systems(withChildren)) p.mPlaying = p.mPaused = false;
		}

		public void Clear(bool withChildren = true) {
			foreach (ParticleSystem p in Systems(withChildren)) p.mParticles = new Particle[0];
		}

		// As in Unity: fast-forwards by t seconds (from the start if restart), then pauses.
		public void Simulate(float t, bool withChildren = true, bool restart = true) {
			foreach (ParticleSystem p in Systems(withChildren)) {
				if (restart) {
					p.time = 0f;
					p.mParticles = new Particle[0];
				}
				p.time += t;
				p.mPlaying = false;
				p.mPaused = true;
			}
		}

		public int GetParticles(Particle[] particles) {
			int n = System.Math.Min(particles.Length, mParticles.Length);
			System.Array.Copy(mParticles, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size) {
			mParticles = new Particle[System.Math.Min(size, maxParticles)];
			System.Array.Copy(particles, mParticles, mParticles.Length);
		}
	}

	public class Animator : Behaviour {
		public void SetTrigger(string name) { }
	}
}
