// Stand-in for UnityEngine.Time: advanced by Engine.Frame.
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Time
    {
        static Stopwatch s_clock = Stopwatch.StartNew();
        static double s_simulated;     // seconds added by Engine.Frame(deltaTime)
        static double s_lastFrameReal;
        const float MaximumDeltaTime = 0.3333333f;   // Unity's default: a longer real frame counts as this

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup { get { return (float)Real; } }

        /// <summary>
        /// Real time here is the stopwatch plus every simulated second, so realtimeSinceStartup
        /// jumps with each simulated step, unlike Unity, where it follows the real clock alone.
        /// </summary>
        static double Real { get { return s_clock.Elapsed.TotalSeconds + s_simulated; } }

        // simulated < 0: the real time elapsed since the last frame
        internal static void Advance(float simulated)
        {
            if (simulated >= 0f)
                s_simulated += simulated;
            double now = Real;
            float dt = simulated >= 0f ? simulated : (float)(now - s_lastFrameReal);
            s_lastFrameReal = now;
            if (dt > MaximumDeltaTime && simulated < 0f)
                dt = MaximumDeltaTime;
            if (dt < 0f)
                dt = 0f;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_clock = Stopwatch.StartNew();
            s_simulated = 0;
            s_lastFrameReal = 0;
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
