using UnityEngine;

/// <summary>
/// Base of scene singletons. Instance finds the live object of type T on first use and caches it;
/// a cached object that was destroyed compares equal to null, so the scene is searched again. It
/// never creates an object, and it returns null when none exists.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
