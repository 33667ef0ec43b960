// Stand-in for the Unity engine (UnityEngine): Time (scaled and real time, set by the host's frames).
namespace UnityEngine
{
    public static class Time
    {
        static double m_time, m_unscaledTime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)m_time; } }
        public static float realtimeSinceStartup { get { return (float)m_unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // Unlike Unity, deltaTime here is not capped by maximumDeltaTime, so any host step
            // passes through.
            deltaTime = dt * timeScale;
            m_unscaledTime += dt;
            m_time += (double)dt * timeScale;
        }

        internal static void Reset()
        {
            m_time = m_unscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
