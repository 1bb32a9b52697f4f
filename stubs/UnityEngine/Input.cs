// Stand-in for UnityEngine.Input and UnityEngine.KeyCode (Unity core), headless: no keyboard, mouse or touch.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
    }
}
