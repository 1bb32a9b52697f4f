// Stand-in for Unity's coroutine yield instructions (YieldInstruction, CustomYieldInstruction, WaitForSeconds, WaitUntil, ...), headless.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base of what a coroutine may yield. The scheduler polls <see cref="Waiting"/> every frame from the next
    /// frame on. Stand-ins that need a custom wait (a tween's WaitForCompletion) derive from CustomYieldInstruction.
    /// </summary>
    public class YieldInstruction
    {
        internal virtual bool Waiting
        {
            get { return false; }
        }
    }

    /// <summary>Here a YieldInstruction too, so it can be returned where Unity's API says YieldInstruction.</summary>
    public abstract class CustomYieldInstruction : YieldInstruction, IEnumerator
    {
        public abstract bool keepWaiting { get; }

        internal override bool Waiting
        {
            get { return keepWaiting; }
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits scaled game time (Time.time).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }
}
