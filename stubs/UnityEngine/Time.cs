// Stand-in for Unity's Time: the clock of the frame loop (game time, scaled by timeScale, and unscaled time).
namespace UnityEngine
{
    public sealed partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime gives time and smoothDeltaTime gives deltaTime in this stub, unlike Unity,
        /// which keeps the last fixed step's time and a smoothed delta.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static bool inFixedTimeStep { get; internal set; }
        public static int captureFramerate { get; set; }
        static float s_LevelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { s_LevelLoadTime = time; }
        internal static void ResetClock()
        {
            time = 0f; deltaTime = 0f; unscaledTime = 0f; unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; s_LevelLoadTime = 0f;
        }
    }
}
