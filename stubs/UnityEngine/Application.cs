// Stand-in for UnityEngine's Application, QualitySettings and Screen: level loads take effect at the end of the frame; Quit tells the host.

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The save folder; the host sets it.</summary>
        public static string persistentDataPath { get; set; }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>At the end of the frame: destroys every root object not kept by DontDestroyOnLoad.</summary>
        public static void LoadLevel(string name) => EngineHost.RequestLevel(name, -1, false);
        public static void LoadLevel(int index) => EngineHost.RequestLevel(index.ToString(), index, false);
        public static void LoadLevelAdditive(string name) => EngineHost.RequestLevel(name, -1, true);

        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public enum ColorSpace { Gamma, Linear }

    public static class QualitySettings
    {
        internal const int DefaultLevel = 3;
        internal static int level = DefaultLevel;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static ColorSpace activeColorSpace => ColorSpace.Gamma;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }
}
