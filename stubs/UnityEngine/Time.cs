// Stand-in for Unity's Time (advanced by the frame loop in Runtime).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

		// Called once per frame by Runtime.Frame with the real seconds since the last frame.
		public static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}
}
