// Stand-in for UnityEngine.Time (part of the plain Unity engine stand-in, see README): simulated time that the
// frame loop advances; timeScale applies to scaled time, unscaled and realtime always advance.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float _step)
        {
            frameCount++;
            unscaledDeltaTime = _step;
            unscaledTime += _step;
            realtimeSinceStartup += _step;
            deltaTime = _step * timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
