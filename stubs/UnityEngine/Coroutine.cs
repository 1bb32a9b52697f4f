// Stand-in for UnityEngine.Coroutine (Unity core), headless: the coroutine scheduler run by Headless.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Coroutine is an opaque handle whose scheduling is native; this one runs the routine
    /// itself. Step drives a stack of enumerators: a yielded IEnumerator is pushed and run inline.
    /// It pauses on WaitForSeconds, another running Coroutine or any other YieldInstruction, and
    /// otherwise resumes next frame. ResumeAll, once per frame, steps each due coroutine and stops
    /// those whose owner is destroyed or inactive. A finished coroutine steps its waiters at once.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        private readonly MonoBehaviour owner;
        private readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool done;
        private int resumeFrame;
        private double resumeTime;
        private YieldInstruction waitFor;
        /// <summary>Coroutines yielding this one: they go on as soon as it ends (same frame, like Unity).</summary>
        private readonly List<Coroutine> waiters = new List<Coroutine>();

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Add(routine);
        }

        internal override bool Waiting
        {
            get { return !done; }
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            all.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            if (!done)
            {
                done = true;
                owner.coroutines.Remove(this);
            }
        }

        private void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator e = stack[stack.Count - 1];
                bool moved;
                try
                {
                    moved = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.RemoveAt(stack.Count - 1);
                    continue;
                }
                object y = e.Current;
                resumeFrame = Time.s_Frame + 1;
                resumeTime = 0;
                waitFor = null;
                if (y is WaitForSeconds w)
                {
                    resumeTime = Time.s_Time + w.m_Seconds;
                    return;
                }
                if (y is Coroutine other && !other.done)
                {
                    other.waiters.Add(this);
                    waitFor = other;
                    return;
                }
                if (y is CustomYieldInstruction || y is Coroutine)
                {
                    if (!Poll((YieldInstruction)y))
                    {
                        continue;
                    }
                    waitFor = (YieldInstruction)y;
                    return;
                }
                if (y is YieldInstruction yi)
                {
                    waitFor = yi;
                    return;
                }
                if (y is IEnumerator sub)
                {
                    stack.Add(sub);
                    continue;
                }
                return;
            }
            Stop();
            foreach (Coroutine w in waiters)
            {
                if (!w.done && w.waitFor == this)
                {
                    w.waitFor = null;
                    w.Step();
                }
            }
            waiters.Clear();
        }

        private bool Poll(YieldInstruction yi)
        {
            try
            {
                return yi.Waiting;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (once per frame, after Update).</summary>
        internal static void ResumeAll()
        {
            for (int i = 0; i < all.Count; i++)
            {
                Coroutine c = all[i];
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.m_GameObject.activeInHierarchy)
                {
                    c.Stop();
                    continue;
                }
                if (Time.s_Frame < c.resumeFrame || Time.s_Time + 1e-9 < c.resumeTime)
                {
                    continue;
                }
                if (c.waitFor != null && c.Poll(c.waitFor))
                {
                    continue;
                }
                c.Step();
            }
            all.RemoveAll(c => c.done);
        }
    }
}
