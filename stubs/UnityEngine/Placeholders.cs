// Part of the headless UnityEngine stand-in (no Unity counterpart): blank placeholders for scene and prefab references that have no data (Headless.Fill).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Gives a component's empty serialized fields blank values, recursing into what it creates.
    /// Strings, arrays and lists become empty. GameObject and Transform fields get a new active
    /// child. Component fields take the nearest match on the owner or its parents, else a new child
    /// carrying one. Other Unity objects get a blank instance, and ScriptableObject fields stay
    /// null.
    /// </summary>
    internal static class Placeholders
    {
        private const int MaxDepth = 6;

        internal static void Fill(Component c, int depth, List<Type> chain)
        {
            foreach (FieldInfo f in TypeData.Get(c.GetType()).Fields)
            {
                Type ft = f.FieldType;
                object cur = f.GetValue(c);
                if (ft == typeof(string))
                {
                    if (cur == null)
                    {
                        f.SetValue(c, "");
                    }
                    continue;
                }
                if (ft.IsValueType || (cur != null && !(cur is Object o && Object.IsNull(o))))
                {
                    continue;
                }
                object v = Make(c, f.Name, ft, depth, chain);
                if (v != null)
                {
                    f.SetValue(c, v);
                }
            }
        }

        private static object Make(Component owner, string name, Type ft, int depth, List<Type> chain)
        {
            if (ft.IsArray)
            {
                return Array.CreateInstance(ft.GetElementType(), 0);
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(ft);
            }
            if (ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform))
            {
                GameObject go = NewChild(owner, name, ft == typeof(RectTransform));
                go.SetActive(true);
                return ft == typeof(GameObject) ? (object)go : go.m_Transform;
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                for (Transform t = owner.transform; t != null; t = t.m_Parent)
                {
                    Component found = t.m_GameObject.GetComponent(ft);
                    if (found != null)
                    {
                        return found;
                    }
                }
                // chain holds the component types being filled along the current path, so a type
                // that needs itself stops here instead of looping. depth caps the nesting at six
                // levels.
                if (ft.IsAbstract || depth >= MaxDepth || chain.Contains(ft))
                {
                    return null;
                }
                GameObject go = NewChild(owner, name, false);
                var added = new List<Component>();
                if (typeof(Selectable).IsAssignableFrom(ft))
                {
                    go.AddComponentInternal(typeof(Image), false, added);
                }
                Component comp = go.AddComponentInternal(ft, false, added);
                chain.Add(ft);
                foreach (Component a in added)
                {
                    Fill(a, depth + 1, chain);
                }
                chain.RemoveAt(chain.Count - 1);
                go.SetActive(true);
                return comp;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(ft))
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null)
                {
                    return null;
                }
                var blank = (Object)Activator.CreateInstance(ft);
                blank.m_Name = name;
                return blank;
            }
            if (!ft.IsValueType && TypeData.IsPlainSerializable(ft)
                && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(ft, true);
            }
            return null;
        }

        /// <summary>An inactive child (RectTransform under a RectTransform); the caller activates it once wired.</summary>
        private static GameObject NewChild(Component owner, string name, bool rect)
        {
            var go = new GameObject(name, rect || owner.transform is RectTransform, false, false);
            go.m_Transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
