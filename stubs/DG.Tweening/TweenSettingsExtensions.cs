// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening), headless.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops forever (the tween then never completes); 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : System.Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        /// <summary>Fires once, at the end of the last loop; never for a killed tween.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.AddCallback(s.duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>False once the tween is killed, as a top-level tween is when it completes.</summary>
        public static bool IsActive(this Tween t)
        {
            return !t.killed;
        }

        /// <summary>A coroutine yielding this waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenCompletionWait(t);
        }
    }

    internal sealed class TweenCompletionWait : CustomYieldInstruction
    {
        private readonly Tween tween;

        public TweenCompletionWait(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return !tween.killed && !tween.completed; }
        }
    }
}
