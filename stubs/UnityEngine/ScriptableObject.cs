// Stand-in for UnityEngine.ScriptableObject (Unity core), headless: Awake/OnEnable run on creation or load.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal void Awaken()
        {
            TypeData td = TypeData.Get(GetType());
            Engine.Call(this, td.Awake);
            Engine.Call(this, td.OnEnable);
        }
    }
}
