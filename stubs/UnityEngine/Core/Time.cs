// Stand-in for UnityEngine's Time (frame clock: 1/60 s a frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        const double FrameSeconds = 1.0 / 60.0;
        internal static double s_Time;
        static double s_LevelLoadTime;
        static float s_DeltaTime;
        static int s_FrameCount;
        static float s_TimeScale = 1f;

        public static float deltaTime { get { return s_DeltaTime; } }
        /// <summary>
        /// unscaledDeltaTime and realtimeSinceStartup come from the frame count at 1/60 s here, not
        /// from the system clock as in Unity.
        /// </summary>
        public static float unscaledDeltaTime { get { return (float)FrameSeconds; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static float realtimeSinceStartup { get { return (float)(s_FrameCount * FrameSeconds); } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            s_FrameCount++;
            s_DeltaTime = (float)(FrameSeconds * s_TimeScale);
            s_Time += FrameSeconds * s_TimeScale;
        }

        internal static void LevelLoaded()
        {
            s_LevelLoadTime = s_Time;
        }

        internal static void Reset()
        {
            s_Time = s_LevelLoadTime = 0;
            s_DeltaTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
