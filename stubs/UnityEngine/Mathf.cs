// Stand-in for the Unity engine: UnityEngine.Mathf, float maths.
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float Epsilon = float.Epsilon;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Abs(float v) { return System.Math.Abs(v); }
		public static int Abs(int v) { return System.Math.Abs(v); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Floor(float v) { return (float)System.Math.Floor(v); }
		public static int FloorToInt(float v) { return (int)System.Math.Floor(v); }
		public static float Ceil(float v) { return (float)System.Math.Ceiling(v); }
		public static int CeilToInt(float v) { return (int)System.Math.Ceiling(v); }
		public static float Round(float v) { return (float)System.Math.Round(v); }
		public static int RoundToInt(float v) { return (int)System.Math.Round(v); }
		public static float Sqrt(float v) { return (float)System.Math.Sqrt(v); }
		public static float Pow(float v, float p) { return (float)System.Math.Pow(v, p); }
		public static float Sin(float v) { return (float)System.Math.Sin(v); }
		public static float Cos(float v) { return (float)System.Math.Cos(v); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Sign(float v) { return v >= 0f ? 1f : -1f; }
		public static bool Approximately(float a, float b) { return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8f); }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		// A critically damped spring toward target that never passes it.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			if (deltaTime <= 0f) return current;
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * deltaTime;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float gap = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
			float goal = current - gap;
			float pull = (currentVelocity + omega * gap) * deltaTime;
			currentVelocity = (currentVelocity - omega * pull) * decay;
			float next = goal + (gap + pull) * decay;
			if ((target > current) == (next > target)) {
				next = target;
				currentVelocity = 0f;
			}
			return next;
		}

		public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Abs(t - length); }
	}
}
