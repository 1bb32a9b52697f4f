// Part of the headless UnityEngine stand-in (no Unity counterpart): Object.Instantiate, copying serialized fields the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloning
    {
        /// <summary>
        /// UnityEvent listeners are copied only from prefab assets (there they stand for the inspector's persistent
        /// calls); a live object's listeners were added at run time, which Unity does not copy.
        /// </summary>
        private static bool copyListeners;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object copy = (Object)TypeData.Create(original.GetType());
                copyListeners = false;
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
                copy.m_Name = original.m_Name + "(Clone)";
                if (copy is ScriptableObject so)
                {
                    so.Awaken();
                }
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            copyListeners = src.IsAsset;
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            foreach (KeyValuePair<GameObject, GameObject> p in pairs)
            {
                for (int i = 1; i < p.Key.components.Count; i++)
                {
                    Component c = p.Key.components[i];
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_GameObject = p.Value;
                    p.Value.components.Add(cc);
                    map[c] = cc;
                    if (c is Behaviour b)
                    {
                        ((Behaviour)cc).m_Enabled = b.m_Enabled;
                    }
                }
            }
            foreach (KeyValuePair<GameObject, GameObject> p in pairs)
            {
                for (int i = 1; i < p.Key.components.Count; i++)
                {
                    Component c = p.Key.components[i];
                    CopyFields(c, map[c], map, 0);
                }
                foreach (Component cc in p.Value.components)
                {
                    if (cc is MonoBehaviour mb)
                    {
                        Engine.Register(mb);
                    }
                }
            }
            if (parent != null)
            {
                root.m_Transform.SetParent(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                root.m_Transform.position = position.Value;
                root.m_Transform.rotation = rotation.Value;
            }
            root.SetActive(src.m_Active);
            return map[original];
        }

        /// <summary>Copies the objects (inactive, so no message runs before everything is wired), transforms included.</summary>
        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var go = new GameObject(src.m_Name, src.m_Transform is RectTransform, parent != null, parent == null ? false : src.m_Active);
            go.isAssetRoot = false;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_Transform.CopyLocal(src.m_Transform);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            pairs.Add(new KeyValuePair<GameObject, GameObject>(src, go));
            foreach (Transform child in src.m_Transform.m_Children)
            {
                CloneTree(child.m_GameObject, go.m_Transform, map, pairs);
            }
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (System.Reflection.FieldInfo f in TypeData.Get(src.GetType()).Fields)
            {
                if (TypeData.IsSerializable(f.FieldType))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        /// <summary>Unity's serializer semantics: references into the clone are remapped, collections and [Serializable] values are copied.</summary>
        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // Structs come back as a boxed copy whose inner lists and arrays stay shared with the
            // source, while Unity's serializer copies those as well.
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object m) ? m : o;
            }
            if (v is UnityEventBase ev)
            {
                return ev.CloneRemapped(map, copyListeners);
            }
            if (v is Array arr)
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    copy.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            // Deeper than ten levels the clone shares the source's instance, whereas Unity's
            // serializer stops at its own depth limit and never shares such an instance between
            // source and clone.
            if (depth < 10 && TypeData.IsPlainSerializable(v.GetType()))
            {
                object copy = TypeData.Create(v.GetType());
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
