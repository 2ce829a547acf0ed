// Stand-in for Unity's maths types (UnityEngine): Mathf, Random, LayerMask.
using System;

namespace UnityEngine {

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs (float f) { return Math.Abs(f); }
		public static int Abs (int i) { return Math.Abs(i); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp (int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01 (float v) { return Clamp(v, 0, 1); }

		public static float Cos (float f) { return (float)Math.Cos(f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt(f); }
		public static float Pow (float f, float p) { return (float)Math.Pow(f, p); }

		public static float Floor (float f) { return (float)Math.Floor(f); }
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt (float f) { return (int)Math.Round(f); }

		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped (float a, float b, float t) { return a + (b - a) * t; }
		public static float Repeat (float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }

		public static int ClosestPowerOfTwo (int v) {
			if (v <= 0)
				return 0;
			int next = 1;
			while (next < v)
				next <<= 1;
			int prev = next >> 1;
			return v - prev < next - v ? prev : next;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static int seed {
			set { rng = new System.Random(value); }
		}

		// Max exclusive.
		public static int Range (int min, int max) { return max > min ? rng.Next(min, max) : min; }
	}

	public struct LayerMask {
		// Unity's built-in layers; the project's own named layers take free slots from 8 on first use.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static readonly System.Collections.Generic.List<string> userNames = new System.Collections.Generic.List<string>();

		int mMask;

		public static implicit operator int (LayerMask m) { return m.mMask; }
		public static implicit operator LayerMask (int i) { LayerMask m = new LayerMask(); m.mMask = i; return m; }

		/// <summary>
		/// A name outside the built-ins gets a fresh slot instead of the -1 that Unity returns for
		/// a layer not defined in the project.
		/// </summary>
		public static int NameToLayer (string name) {
			int i = Array.IndexOf(names, name);
			if (i >= 0)
				return i;
			if (string.IsNullOrEmpty(name))
				return -1;
			if (!userNames.Contains(name))
				userNames.Add(name);
			return 8 + userNames.IndexOf(name);
		}

		public static int GetMask (params string[] layerNames) {
			int m = 0;
			foreach (string n in layerNames) {
				int l = NameToLayer(n);
				if (l >= 0)
					m |= 1 << l;
			}
			return m;
		}
	}
}
