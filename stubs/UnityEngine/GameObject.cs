// Stand-in for UnityEngine.GameObject (Unity core), headless: a node of the live scene or of a prefab asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        /// <summary>Root of a prefab asset: it and its children are not live (no messages, not found).</summary>
        internal bool isAssetRoot;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, false, true)
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool rect, bool asset, bool active)
        {
            m_Name = name;
            m_Active = active;
            isAssetRoot = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (!asset)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        /// <summary>Active itself and all parents, and part of the scene (prefab assets are never).</summary>
        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform;
                while (true)
                {
                    GameObject go = t.m_GameObject;
                    if (!go.m_Active)
                    {
                        return false;
                    }
                    if (t.m_Parent == null)
                    {
                        return !go.isAssetRoot && !go.destroyed;
                    }
                    t = t.m_Parent;
                }
            }
        }

        internal bool IsAsset
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t.m_GameObject.isAssetRoot;
            }
        }

        /// <summary>
        /// Unity throws for a tag not defined in the tag manager; this setter keeps any string.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Unity accepts only layers 0 to 31; any int is kept here.
        /// </summary>
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently here; in Unity, using a destroyed GameObject
            // throws MissingReferenceException.
            if (m_Active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                if (now)
                {
                    Engine.Activate(this);
                }
                else
                {
                    Engine.Deactivate(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponentInternal(componentType, true, null);
        }

        /// <summary>Adds a component and the ones it requires; lifecycle=false leaves Awake/OnEnable to the caller.</summary>
        internal Component AddComponentInternal(Type type, bool lifecycle, List<Component> added)
        {
            if (type == typeof(Transform))
            {
                return m_Transform;
            }
            if (type == typeof(RectTransform))
            {
                return m_Transform as RectTransform ?? ReplaceWithRectTransform();
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.Name);
                return null;
            }
            foreach (Type req in TypeData.Get(type).Required)
            {
                if (GetComponent(req) == null && !req.IsAbstract)
                {
                    AddComponentInternal(req, lifecycle, added);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            if (added != null)
            {
                added.Add(c);
            }
            if (c is MonoBehaviour mb)
            {
                Engine.Register(mb);
                if (lifecycle && activeInHierarchy)
                {
                    Engine.Awaken(mb);
                }
            }
            return c;
        }

        private RectTransform ReplaceWithRectTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            }
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            components[0] = rt;
            m_Transform = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName)
        {
            if (!Engine.SendMessage(this, methodName))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.FindByPath(name, true);
        }
    }
}
