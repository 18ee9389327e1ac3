// A stand-in for the Unity engine, which is not on these machines: its value types, maths and
// random numbers, with only the members that the game calls.
namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0f);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion ();
	}

	public struct Rect {
		public float width;
	}

	public static class Mathf {
		public static float Abs (float f) {
			return System.Math.Abs (f);
		}
	}

	public static class Random {
		static System.Random numbers = new System.Random ();

		// The same seed gives the same numbers, so a run can be repeated.
		public static void InitState (int seed) {
			numbers = new System.Random (seed);
		}
		// Ints: from min up to max, max excluded.
		public static int Range (int min, int max) {
			return numbers.Next (min, max);
		}
		// Floats: from min to max, both included.
		public static float Range (float min, float max) {
			return min + (max - min) * (float)(numbers.Next () / (double)(int.MaxValue - 1));
		}
	}
}
