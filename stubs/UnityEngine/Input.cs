// Stand-in for UnityEngine's Input: nothing is ever pressed.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public enum KeyCode { Escape = 27 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
