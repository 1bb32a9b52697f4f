// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity core), headless: nothing from it is called; this keeps the namespace.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
