// Stand-in for Unity's Time: a fixed step of 1/30 s a frame; scaled and unscaled clocks.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;

        internal static double scaledClock;
        internal static double unscaledClock;

        public static float time { get { return (float)scaledClock; } }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static int frameCount { get; internal set; }
    }
}
