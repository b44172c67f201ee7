// Stand-in for the Unity engine (UnityEngine): the value types, maths, random numbers, log, time and screen.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static bool operator ==(Vector2 a, Vector2 b) { return Near(a.x, b.x) && Near(a.y, b.y); }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		internal static bool Near(float a, float b) { return System.Math.Abs(a - b) <= 1e-5f; }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return 0; }
		public override string ToString() { return "(" + x.ToString("0.00", Mathf.Invariant) + ", " + y.ToString("0.00", Mathf.Invariant) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static bool operator ==(Vector3 a, Vector3 b) { return Vector2.Near(a.x, b.x) && Vector2.Near(a.y, b.y) && Vector2.Near(a.z, b.z); }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return 0; }
		public override string ToString() { return "(" + x.ToString("0.00", Mathf.Invariant) + ", " + y.ToString("0.00", Mathf.Invariant) + ", " + z.ToString("0.00", Mathf.Invariant) + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		internal static readonly System.Globalization.CultureInfo Invariant = System.Globalization.CultureInfo.InvariantCulture;
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Round(float f) { return (float)System.Math.Round(f, System.MidpointRounding.ToEven); }
	}

	public static class Random
	{
		/// <summary>
		/// The seed is 0 from the start, so every run repeats until seed is set. Unity seeds
		/// randomly at startup.
		/// </summary>
		static System.Random generator = new System.Random(0);
		// Setting the seed starts the generator anew, so the same seed and input play the same game.
		public static int seed { set { generator = new System.Random(value); } }
		/// <summary>
		/// max is never returned here. Unity's float Range includes it.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
	}

	public static class Time
	{
		public const float frame = 0.02f;
		public static float timeScale = 1;
		/// <summary>
		/// This is a fixed step, not the measured frame time that Unity gives.
		/// </summary>
		public static float deltaTime { get { return frame * timeScale; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 800 by 480 here. Unity reports the real screen's size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}
}
