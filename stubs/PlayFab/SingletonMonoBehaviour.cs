// Stand-in for the PlayFab SDK's SingletonMonoBehaviour<T> (PlayFab.Internal), headless. Sign-in itself is not stood in here.
using UnityEngine;

namespace PlayFab
{
}

namespace PlayFab.Internal
{
    /// <summary>
    /// Lazy singleton behaviour: the first read of instance finds the scene's T, or else makes a
    /// GameObject named after T carrying a new one.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                CreateInstance();
                return _instance;
            }
        }

        public static void CreateInstance()
        {
            // Unity null: a destroyed instance (e.g. after a scene reset) is looked up again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
        }

        /// <summary>Nothing to do headless; subclasses may hide or override it.</summary>
        public virtual void Awake()
        {
        }
    }
}
