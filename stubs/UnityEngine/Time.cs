// Stands in for Unity's UnityEngine.Time: advanced once a frame by the Engine loop.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch sClock = Stopwatch.StartNew();
        internal const float FixedDeltaTime = 0.02f;
        const float MaximumDeltaTime = 1f / 3f;
        internal static float sFixedTime;

        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; private set; }

        // Nothing in the game slows or speeds up time.
        public static float timeScale
        {
            get { return 1f; }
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
            deltaTime = realDelta > MaximumDeltaTime ? MaximumDeltaTime : realDelta;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
            sFixedTime = 0f;
        }
    }
}
