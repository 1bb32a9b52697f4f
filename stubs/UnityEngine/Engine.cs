// Part of the headless UnityEngine stand-in (no Unity counterpart): scene registry, message dispatch, frame loop and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's player loop is native and has no such class; here one static registry holds the
    /// scene roots, the ticking behaviours and the destroy queues. Each Frame call runs one loop
    /// step in order: Start, FixedUpdate, Update, coroutines, LateUpdate, then pending Destroy
    /// calls.
    /// </summary>
    internal static class Engine
    {
        /// <summary>Live root objects in creation order (prefab assets are not here).</summary>
        internal static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>Live behaviours that have Start, Update, FixedUpdate or LateUpdate, in the order they were added.</summary>
        internal static readonly List<MonoBehaviour> ticking = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> timedDestroys = new List<KeyValuePair<double, Object>>();
        private static bool anyDestroyed;

        internal static object Call(object target, MethodInfo method, object[] args = null)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
        }

        internal static void Register(MonoBehaviour mb)
        {
            if (!mb.registered && TypeData.Get(mb.GetType()).Ticks && !mb.m_GameObject.IsAsset)
            {
                mb.registered = true;
                ticking.Add(mb);
            }
        }

        /// <summary>Awake once, then OnEnable if enabled (the object is active in the hierarchy).</summary>
        internal static void Awaken(MonoBehaviour mb)
        {
            TypeData td = TypeData.Get(mb.GetType());
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, td.Awake);
            }
            if (mb.m_Enabled && !mb.onEnabled && !mb.destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, td.OnEnable);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awoken || !mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            TypeData td = TypeData.Get(mb.GetType());
            if (mb.m_Enabled && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, td.OnEnable);
            }
            else if (!mb.m_Enabled && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, td.OnDisable);
            }
        }

        /// <summary>go and its active descendants, parents first.</summary>
        private static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            var stack = new Stack<Transform>();
            list.Add(go);
            for (int i = go.m_Transform.m_Children.Count - 1; i >= 0; i--)
            {
                stack.Push(go.m_Transform.m_Children[i]);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.m_GameObject.m_Active)
                {
                    continue;
                }
                list.Add(t.m_GameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.m_Children[i]);
                }
            }
            return list;
        }

        /// <summary>go became active in the hierarchy: Awake/OnEnable down its active subtree.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy)
                    {
                        Awaken(mb);
                    }
                }
            }
        }

        /// <summary>go became inactive in the hierarchy: OnDisable and coroutines stopped down its subtree.</summary>
        internal static void Deactivate(GameObject go, bool force = false)
        {
            foreach (GameObject g in Subtree(go))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && (force || !g.activeInHierarchy))
                    {
                        if (mb.onEnabled)
                        {
                            mb.onEnabled = false;
                            Call(mb, TypeData.Get(mb.GetType()).OnDisable);
                        }
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (delay > 0f)
            {
                timedDestroys.Add(new KeyValuePair<double, Object>(Time.s_Time + delay, obj));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj, bool callbacks)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            anyDestroyed = true;
            if (obj is GameObject go)
            {
                if (callbacks && go.activeInHierarchy)
                {
                    Deactivate(go, true);
                }
                var all = new List<GameObject>();
                CollectAll(go.m_Transform, all);
                if (callbacks)
                {
                    foreach (GameObject g in all)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                            {
                                Call(mb, TypeData.Get(mb.GetType()).OnDestroy);
                            }
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            mb.StopAllCoroutines();
                        }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                if (go.m_Transform.m_Parent != null)
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                }
                else
                {
                    roots.Remove(go);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                if (comp is MonoBehaviour mb)
                {
                    if (callbacks && mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        Call(mb, TypeData.Get(mb.GetType()).OnDisable);
                    }
                    if (callbacks && mb.awoken)
                    {
                        Call(mb, TypeData.Get(mb.GetType()).OnDestroy);
                    }
                    mb.StopAllCoroutines();
                }
                comp.m_GameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else
            {
                if (callbacks && obj is ScriptableObject)
                {
                    TypeData td = TypeData.Get(obj.GetType());
                    Call(obj, td.OnDisable);
                    Call(obj, td.OnDestroy);
                }
                obj.destroyed = true;
            }
        }

        private static void CollectAll(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                CollectAll(child, list);
            }
        }

        /// <summary>End of frame: timed and queued Destroy calls take effect.</summary>
        internal static void ProcessDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (timedDestroys[i].Key <= Time.s_Time + 1e-9)
                {
                    QueueDestroy(timedDestroys[i].Value, 0f);
                    timedDestroys.RemoveAt(i);
                }
            }
            for (int guard = 0; destroyQueue.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o, true);
                }
            }
            if (anyDestroyed)
            {
                anyDestroyed = false;
                ticking.RemoveAll(m => m.destroyed);
            }
        }

        internal static void Frame()
        {
            Time.Advance();
            for (int i = 0; i < ticking.Count; i++)
            {
                MonoBehaviour mb = ticking[i];
                if (!mb.started && mb.onEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, TypeData.Get(mb.GetType()).Start) is IEnumerator routine)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            int n = ticking.Count;
            // FixedUpdate runs exactly once per frame here, before Update. Unity runs it once per
            // fixed timestep, zero or several times a frame, and steps physics after it; no
            // physics runs here.
            Tick(n, td => td.FixedUpdate);
            Tick(n, td => td.Update);
            Coroutine.ResumeAll();
            Tick(n, td => td.LateUpdate);
            ProcessDestroys();
        }

        private static void Tick(int n, Func<TypeData, MethodInfo> pick)
        {
            for (int i = 0; i < n && i < ticking.Count; i++)
            {
                MonoBehaviour mb = ticking[i];
                if (mb.started && mb.onEnabled && !mb.destroyed)
                {
                    MethodInfo m = pick(TypeData.Get(mb.GetType()));
                    if (m != null)
                    {
                        Call(mb, m);
                    }
                }
            }
        }

        /// <summary>Destroys the whole scene (OnDisable/OnDestroy still run so static events are let go) and clears the loop.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go, true);
            }
            // Objects made by those callbacks (a lazy singleton, say) go too, silently.
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go, false);
            }
            foreach (Coroutine c in Coroutine.all)
            {
                c.Stop();
            }
            Coroutine.all.Clear();
            roots.Clear();
            ticking.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            anyDestroyed = false;
        }

        /// <summary>Live objects in hierarchy order; activeOnly skips inactive subtrees.</summary>
        internal static List<GameObject> AllObjects(bool activeOnly)
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Walk(root.m_Transform, activeOnly, list);
            }
            return list;
        }

        private static void Walk(Transform t, bool activeOnly, List<GameObject> list)
        {
            if (activeOnly && !t.m_GameObject.m_Active)
            {
                return;
            }
            list.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                Walk(child, activeOnly, list);
            }
        }

        internal static IEnumerable<Object> FindLive(Type type, bool firstOnly)
        {
            foreach (GameObject go in AllObjects(true))
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                        if (firstOnly)
                        {
                            yield break;
                        }
                    }
                }
            }
        }

        /// <summary>By name, or by a path "A/B" matched from its end ("/A/B" from a root); the nth match (from 1) in hierarchy order.</summary>
        internal static GameObject FindByPath(string path, bool activeOnly, int nth = 1)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            bool rooted = path[0] == '/';
            string[] segs = path.Trim('/').Split('/');
            string last = segs[segs.Length - 1];
            foreach (GameObject go in AllObjects(activeOnly))
            {
                if (go.m_Name != last)
                {
                    continue;
                }
                Transform t = go.m_Transform;
                bool ok = true;
                for (int k = segs.Length - 2; k >= 0 && ok; k--)
                {
                    t = t.m_Parent;
                    ok = t != null && t.m_GameObject.m_Name == segs[k];
                }
                if (ok && (!rooted || t.m_Parent == null) && --nth == 0)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls methodName on every MonoBehaviour of go; true if any had it.</summary>
        internal static bool SendMessage(GameObject go, string methodName)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = TypeData.Message(mb.GetType(), methodName);
                if (m == null)
                {
                    continue;
                }
                any = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { DefaultOf(ps[0].ParameterType) };
                if (Call(mb, m, args) is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            return any;
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
