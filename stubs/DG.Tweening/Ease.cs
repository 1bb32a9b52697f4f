// Stand-in for DOTween's Ease, LoopType and RotateMode enums and its ease curves (DG.Tweening), headless.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    public enum RotateMode
    {
        Fast
    }

    /// <summary>The usual easing curves on 0..1; Unset is the default OutQuad, Flash eases are linear.</summary>
    internal static class EaseCurves
    {
        /// <summary>
        /// The overshoot is fixed here, while DOTween reads it from each tween (set through
        /// SetEase) with this value as its default; the elastic eases likewise use only DOTween's
        /// default amplitude and period.
        /// </summary>
        private const double Back = 1.70158;

        public static float Evaluate(Ease ease, float time)
        {
            double t = time;
            switch (ease)
            {
                case Ease.Unset: return (float)Out(t, 2);
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InQuad: return (float)In(t, 2);
                case Ease.OutQuad: return (float)Out(t, 2);
                case Ease.InOutQuad: return (float)InOut(t, 2);
                case Ease.InCubic: return (float)In(t, 3);
                case Ease.OutCubic: return (float)Out(t, 3);
                case Ease.InOutCubic: return (float)InOut(t, 3);
                case Ease.InQuart: return (float)In(t, 4);
                case Ease.OutQuart: return (float)Out(t, 4);
                case Ease.InOutQuart: return (float)InOut(t, 4);
                case Ease.InQuint: return (float)In(t, 5);
                case Ease.OutQuint: return (float)Out(t, 5);
                case Ease.InOutQuint: return (float)InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return (float)t;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2);
                case Ease.InElastic: return (float)(1 - OutElastic(1 - t));
                case Ease.OutElastic: return (float)OutElastic(t);
                case Ease.InOutElastic: return (float)(t < 0.5 ? (1 - OutElastic(1 - 2 * t)) / 2 : (1 + OutElastic(2 * t - 1)) / 2);
                case Ease.InBack: return (float)((Back + 1) * t * t * t - Back * t * t);
                case Ease.OutBack: return (float)(1 + (Back + 1) * Math.Pow(t - 1, 3) + Back * Math.Pow(t - 1, 2));
                case Ease.InOutBack:
                    double c = Back * 1.525;
                    return (float)(t < 0.5
                        ? Math.Pow(2 * t, 2) * ((c + 1) * 2 * t - c) / 2
                        : (Math.Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2);
                case Ease.InBounce: return (float)(1 - OutBounce(1 - t));
                case Ease.OutBounce: return (float)OutBounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2);
                case Ease.INTERNAL_Zero: return 1f;
                // Linear, the four Flash eases and INTERNAL_Custom all land here and run linear,
                // whereas DOTween makes the Flash eases blink a number of times set by the
                // overshoot and has INTERNAL_Custom follow the curve passed to SetEase.
                default: return time;
            }
        }

        private static double In(double t, int p)
        {
            return Math.Pow(t, p);
        }

        private static double Out(double t, int p)
        {
            return 1 - Math.Pow(1 - t, p);
        }

        private static double InOut(double t, int p)
        {
            return t < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(t, p) : 1 - Math.Pow(-2 * t + 2, p) / 2;
        }

        private static double OutElastic(double t)
        {
            if (t <= 0 || t >= 1) return t;
            return Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1;
        }

        private static double OutBounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5 / d) * t + 0.75;
            if (t < 2.5 / d) return n * (t -= 2.25 / d) * t + 0.9375;
            return n * (t -= 2.625 / d) * t + 0.984375;
        }
    }
}
