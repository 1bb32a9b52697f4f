// Stand-in for UnityEngine.Time (Unity core), headless: a simulated clock advanced by Headless.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Unscaled;
        internal static double s_Realtime;
        internal static float s_Delta;
        internal static float s_UnscaledDelta;
        internal static int s_Frame;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        /// <summary>
        /// Advances only by the simulated frame step. In Unity it reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            s_Frame++;
            s_UnscaledDelta = Headless.FrameTime;
            s_Delta = Headless.FrameTime * timeScale;
            s_Time += s_Delta;
            s_Unscaled += s_UnscaledDelta;
            s_Realtime += Headless.FrameTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Unscaled = 0;
            s_Delta = 0f;
            s_UnscaledDelta = 0f;
            s_Frame = 0;
            timeScale = 1f;
        }
    }
}
