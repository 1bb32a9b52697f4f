// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity core), headless: one scene; a scene load is only logged.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Debug.Log("LoadScene: " + sceneName);
        }
    }
}
