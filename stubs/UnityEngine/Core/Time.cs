// Stand-in for UnityEngine.Time (engine not available here): game time advanced by the host's frame loop.
namespace UnityEngine
{
    public static class Time
    {
        static float levelLoadTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>Unscaled seconds since start, advanced by the loop (not the wall clock).</summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            unscaledTime += step;
            time += deltaTime;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }
    }
}
