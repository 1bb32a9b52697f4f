// Stand-in for UnityEngine.ScriptableObject (Unity core), headless: Awake/OnEnable run on creation or load.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)TypeData.Create(type);
            so.Awaken();
            return so;
        }

        internal void Awaken()
        {
            TypeData td = TypeData.Get(GetType());
            Engine.Call(this, td.Awake);
            Engine.Call(this, td.OnEnable);
        }
    }
}
