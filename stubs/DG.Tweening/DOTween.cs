// Stand-in for DOTween's DOTween class and its update loop (DG.Tweening), headless.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    /// <summary>
    /// Creates tweens and keeps the active ones. Tweens play at once and are advanced every frame
    /// by a runner behaviour on a hidden "[DOTween]" object, created on demand.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            double start = 0;
            return Add(new Tweener
            {
                duration = duration,
                startup = () => start = getter(),
                apply = (e, loop) => setter(start + (endValue - start) * (e + loop))
            });
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            // A destroyed runner means the scene was reset: start afresh, dropping old tweens.
            if (runner == null)
            {
                active.Clear();
                runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
            }
            active.Add(tween);
            return tween;
        }

        internal static void Detach(Tween tween)
        {
            active.Remove(tween);
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.sequenceParent != null)
                {
                    continue;
                }
                if (t.HasDestroyedTarget())
                {
                    t.killed = true;
                    continue;
                }
                t.Advance(deltaTime);
            }
            active.RemoveAll(t => t.killed || t.sequenceParent != null);
        }

        /// <summary>
        /// Kills the tweens on a target, and the sequences holding one of them.
        /// </summary>
        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (!t.killed && t.sequenceParent == null && t.HasTarget(target))
                {
                    t.killed = true;
                    count++;
                }
            }
            active.RemoveAll(t => t.killed);
            return count;
        }
    }

    /// <summary>The hidden behaviour that advances all tweens once a frame in scaled time.</summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
