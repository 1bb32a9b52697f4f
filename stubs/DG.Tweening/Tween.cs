// Stand-in for DOTween's Tween, Tweener, Sequence and TweenCallback (DG.Tweening), headless.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Base of every tween. After its delay a tween's time runs from 0 to duration * loops; the
    /// hidden runner advances top-level tweens by Time.deltaTime, a Sequence the ones inside it.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        /// <summary>
        /// Fixed at OutQuad here; DOTween gives new tweens DOTween.defaultEaseType, which is
        /// OutQuad unless the game changes it.
        /// </summary>
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal TweenCallback onComplete;
        internal Sequence sequenceParent;
        internal bool killed;
        internal bool completed;
        internal bool started;
        internal float position;
        private float delayElapsed;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal abstract void Startup();

        /// <summary>Sets the animated value for a time inside one loop.</summary>
        internal abstract void Evaluate(int loop, float local);

        internal virtual bool HasTarget(object t)
        {
            return ReferenceEquals(target, t);
        }

        /// <summary>True when the target is a Unity object that has been destroyed.</summary>
        internal virtual bool HasDestroyedTarget()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal void Advance(float deltaTime)
        {
            if (killed || completed)
            {
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
            }
            Goto(position + deltaTime);
        }

        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = to;
            bool done = loops >= 0 && to >= FullDuration;
            int loop = 0;
            float local = duration;
            if (done)
            {
                loop = loops - 1;
            }
            else if (duration > 0)
            {
                loop = (int)(to / duration);
                local = to - loop * duration;
            }
            Evaluate(loop, local);
            if (done && !completed)
            {
                completed = true;
                if (onComplete != null)
                {
                    onComplete();
                }
                if (sequenceParent == null)
                {
                    // A finished top-level tween is always killed here; DOTween does this only
                    // while autoKill is on, its default, so SetAutoKill(false) would keep it alive
                    // there.
                    killed = true;
                }
            }
        }
    }

    /// <summary>A tween of one value, driven by a start-capture and an apply closure.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float, int> apply;

        internal override void Startup()
        {
            if (startup != null)
            {
                startup();
            }
        }

        internal override void Evaluate(int loop, float local)
        {
            float t = duration > 0 ? Math.Min(Math.Max(local / duration, 0f), 1f) : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            apply(EaseCurves.Evaluate(ease, t), loopType == LoopType.Incremental ? loop : 0);
        }
    }

    /// <summary>
    /// A timeline of nested tweens and callbacks. Insert places at a time (so Insert(0, ...)
    /// runs in parallel), Append at the current end (in series).
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private int lastLoop = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float at, Tween t)
        {
            DOTween.Detach(t);
            t.sequenceParent = this;
            at += t.delay;
            t.delay = 0;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            entries.Add(new Entry { at = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            entries.Add(new Entry { at = at, callback = callback });
            duration = Math.Max(duration, at);
        }

        internal override void Startup()
        {
        }

        /// <summary>
        /// Every loop of a sequence runs forward and with raw time, since loopType and the
        /// sequence's own ease are not used here; DOTween plays the odd loops of a Yoyo sequence
        /// backward and eases the whole timeline with the ease set on the sequence.
        /// </summary>
        internal override void Evaluate(int loop, float local)
        {
            if (loop != lastLoop)
            {
                foreach (Entry e in entries)
                {
                    e.fired = false;
                    if (e.tween != null)
                    {
                        e.tween.completed = false;
                    }
                }
                lastLoop = loop;
            }
            for (int i = 0; i < entries.Count; i++)
            {
                Entry e = entries[i];
                if (killed || local < e.at)
                {
                    continue;
                }
                if (e.tween != null)
                {
                    if (!e.tween.killed && !e.tween.completed)
                    {
                        // At the loop's end every child ends too, whatever float rounding says.
                        float to = local >= duration ? e.tween.FullDuration : local - e.at;
                        e.tween.Goto(Math.Min(to, e.tween.FullDuration));
                    }
                }
                else if (!e.fired)
                {
                    e.fired = true;
                    if (e.callback != null)
                    {
                        e.callback();
                    }
                }
            }
        }

        internal override bool HasTarget(object t)
        {
            foreach (Entry e in entries)
            {
                if (e.tween != null && e.tween.HasTarget(t))
                {
                    return true;
                }
            }
            return false;
        }

        internal override bool HasDestroyedTarget()
        {
            foreach (Entry e in entries)
            {
                if (e.tween != null && e.tween.HasDestroyedTarget())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
