// Stand-in for UnityEngine.Resources (Unity core), headless: files under Headless.ResourcesRoot, blank placeholder prefabs otherwise.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// TextAsset: path(.json|.txt|) read as text, null if missing. ScriptableObject: path.json read into a new
        /// instance (JsonUtility rules), then Awake/OnEnable; null if missing. GameObject or Component: a cached
        /// placeholder prefab (not live) named after the last path segment, carrying the component, its null
        /// references filled (Headless.Fill); a path.json, if present, is applied to the component first.
        /// Other asset types (Sprite, Font, AudioClip, Material, ...): a cached blank instance.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out Object cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            Object result = Create(path, systemTypeInstance);
            if (result != null)
            {
                result.resourcePath = path;
                cache[(path, systemTypeInstance)] = result;
            }
            return result;
        }

        private static Object Create(string path, Type type)
        {
            string file = Path.Combine(Headless.ResourcesRoot ?? "", path);
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllText(file + ext)) { m_Name = name };
                    }
                }
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".json") || type.IsAbstract)
                {
                    return null;
                }
                var so = (ScriptableObject)TypeData.Create(type);
                so.m_Name = name;
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), so);
                so.Awaken();
                return so;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface)
                {
                    return null;
                }
                var go = new GameObject(name, true, true, true);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                Component c = go.AddComponentInternal(type, false, null);
                if (File.Exists(file + ".json"))
                {
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), c);
                }
                foreach (Component each in go.components.ToArray())
                {
                    if (!(each is Transform))
                    {
                        Headless.Fill(each);
                    }
                }
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var blank = (Object)Activator.CreateInstance(type);
                blank.m_Name = name;
                return blank;
            }
            return null;
        }

        internal static void Clear()
        {
            foreach (Object o in cache.Values)
            {
                if (o is Component c)
                {
                    Engine.DestroyNow(c.m_GameObject, false);
                }
                else
                {
                    Engine.DestroyNow(o, false);
                }
            }
            cache.Clear();
        }
    }
}
