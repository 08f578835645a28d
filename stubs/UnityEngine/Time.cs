// Stand-in for UnityEngine.Time (Unity engine clock), advanced by the stand-in player loop (Engine.Frame).
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Unlike Unity, not smoothed: always equals deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0 ? 0 : value;
        }

        internal static void Advance(float unscaledSeconds)
        {
            frameCount++;
            realtimeSinceStartup += unscaledSeconds;
            deltaTime = unscaledSeconds * s_TimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
