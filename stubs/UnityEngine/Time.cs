// Stand-in for the Unity engine: simulated time, advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		// Kept in double precision so that delays of whole frames add up exactly enough.
		internal static double now;
		internal static double sinceLevelLoad;
		internal static double realtime;
		static float scale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get { return (float)sinceLevelLoad; } }
		public static float realtimeSinceStartup { get { return (float)realtime; } }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			now = 0;
			sinceLevelLoad = 0;
			realtime = 0;
			scale = 1f;
			deltaTime = 0f;
			frameCount = 0;
		}
	}
}
