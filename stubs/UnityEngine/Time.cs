// Stands in for Unity's UnityEngine.Time: advanced once a frame by the Engine loop.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch sClock = Stopwatch.StartNew();
        static float sTimeScale = 1f;
        internal static float sFixedTime;

        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3f;

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value < 0f ? 0f : value; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Now; }
        }

        internal static double Now
        {
            get { return sClock.Elapsed.TotalSeconds; }
        }

        internal static void BeginFrame(float realDelta)
        {
            unscaledDeltaTime = realDelta > maximumDeltaTime ? maximumDeltaTime : realDelta;
            deltaTime = unscaledDeltaTime * sTimeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            sFixedTime = 0f;
            sTimeScale = 1f;
        }
    }
}
