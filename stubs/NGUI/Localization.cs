// Stand-in for NGUI's Localization: no localisation texts ship, so every key is returned as is and none exists; the language holds what the game sets.
public static class Localization
{
    public static string language = "English";

    public static bool Exists(string key) { return false; }

    public static string Get(string key) { return key; }
}
