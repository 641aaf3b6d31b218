// Stand-in for UnityEngine.Time: simulated time advanced by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            // No cap here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }

        internal static void ResetState()
        {
            time = deltaTime = unscaledTime = timeSinceLevelLoad = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
