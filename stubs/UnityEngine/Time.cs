// Stand-in for UnityEngine.Time (Unity engine clock), advanced by the stand-in player loop (Engine.Frame).
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedTime => time;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledTime => unscaledTime;
        public static float smoothDeltaTime => deltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0 ? 0 : value;
        }

        internal static float levelLoadTime;

        internal static void Advance(float unscaledSeconds)
        {
            frameCount++;
            unscaledDeltaTime = unscaledSeconds;
            unscaledTime += unscaledSeconds;
            realtimeSinceStartup += unscaledSeconds;
            deltaTime = unscaledSeconds * s_TimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0f;
            frameCount = 0;
        }
    }
}
