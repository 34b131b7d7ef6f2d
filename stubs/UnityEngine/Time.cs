// Stand-in for UnityEngine's Time: advanced by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        internal static float fixedTime;
        /// <summary>
        /// Fixed in this stub; Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = deltaTime = fixedTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
