// Stand-in for the Unity engine (UnityEngine.Time): simulated time advanced by StandIn.Step, so runs are deterministic.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static double s_Time;
        internal static double s_RealTime;
        internal static float s_DeltaTime = 0.02f;
        internal static float s_UnscaledDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        /// <summary>
        /// Inside FixedUpdate this still gives the frame time, while Unity gives fixedTime there.
        /// </summary>
        public static float time
        {
            get { return (float)s_Time; }
        }

        // Inside FixedUpdate this is the fixed step, as in Unity.
        public static float deltaTime
        {
            get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        // Unscaled simulated time (the sum of the frame steps), not the wall clock.
        public static float realtimeSinceStartup
        {
            get { return (float)s_RealTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_RealTime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void BeginFrame(float step)
        {
            s_DeltaTime = step * s_TimeScale;
            s_UnscaledDeltaTime = step;
        }

        internal static void EndFrame(float step)
        {
            s_Time += s_DeltaTime;
            s_RealTime += step;
            s_FrameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_RealTime = 0;
            s_DeltaTime = StandIn.FrameTime;
            s_UnscaledDeltaTime = StandIn.FrameTime;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
