// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (Unity core events), headless.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>Copy for Instantiate: listeners (if copied) whose target is an object of the cloned hierarchy point at its clone.</summary>
        internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map, bool withListeners)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in withListeners ? listeners : new List<Delegate>())
            {
                if (d.Target is Object o && map.TryGetValue(o, out Object mapped))
                {
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
                }
                else
                {
                    copy.listeners.Add(d);
                }
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in listeners.ToArray())
            {
                ((UnityAction)d)();
            }
        }
    }
}
