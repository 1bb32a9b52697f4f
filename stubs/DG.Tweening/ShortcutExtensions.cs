// Stand-in for DOTween's Transform shortcuts and DOKill (DG.Tweening.ShortcutExtensions), headless.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Transform tweens. Start values are read when a tween first runs, as in DOTween.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return Make(target, duration, () => start = target.localScale,
                (e, loop) => target.localScale = Lerp(start, endValue, e + loop));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return Make(target, duration, () => start = target.localPosition.x, (e, loop) =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(start + (endValue - start) * (e + loop), snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            return Make(target, duration, () => start = target.localPosition.y, (e, loop) =>
            {
                Vector3 p = target.localPosition;
                p.y = Snap(start + (endValue - start) * (e + loop), snapping);
                target.localPosition = p;
            });
        }

        /// <summary>Turns the world rotation to the given Euler angles along the shortest way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion start = default(Quaternion);
            Quaternion end = Quaternion.Euler(endValue);
            return Make(target, duration, () => start = target.rotation,
                (e, loop) => target.rotation = Slerp(start, end, e));
        }

        /// <summary>
        /// Shakes localPosition around where it is (the offset is added, so moves on the same
        /// transform still apply) and ends with no offset. Deterministic: vibrato sets the
        /// number of swings; randomness and snapping are not simulated.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 last = default(Vector3);
            Tweener t = Make(target, duration, () => last = default(Vector3), (e, loop) =>
            {
                Vector3 offset = default(Vector3);
                if (e < 1f)
                {
                    float amount = fadeOut ? 1f - e : 1f;
                    double angle = 2 * Math.PI * Math.Max(vibrato, 1) * e;
                    offset = new Vector3(strength.x * amount * (float)Math.Sin(angle),
                        strength.y * amount * (float)Math.Sin(angle + 2.1),
                        strength.z * amount * (float)Math.Sin(angle + 4.2));
                }
                Vector3 p = target.localPosition;
                // Only the change from the previous offset is applied, so other moves on the
                // transform survive; DOTween's shake instead sets absolute positions around where
                // the shake started, overriding such moves while it runs.
                target.localPosition = new Vector3(p.x - last.x + offset.x, p.y - last.y + offset.y, p.z - last.z + offset.z);
                last = offset;
            });
            t.ease = Ease.Linear;
            return t;
        }

        /// <summary>
        /// Kills the tweens on this target (and sequences holding one) without OnComplete. Returns
        /// how many were killed.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        private static Tweener Make(Transform target, float duration, Action startup, Action<float, int> apply)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply });
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? (float)Math.Round(value) : value;
        }

        private static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            double wa = 1 - t, wb = t;
            if (dot < 0.9995)
            {
                double theta = Math.Acos(dot);
                double sin = Math.Sin(theta);
                wa = Math.Sin((1 - t) * theta) / sin;
                wb = Math.Sin(t * theta) / sin;
            }
            double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            double len = Math.Sqrt(x * x + y * y + z * z + w * w);
            if (len < 1e-9)
            {
                return b;
            }
            return new Quaternion((float)(x / len), (float)(y / len), (float)(z / len), (float)(w / len));
        }
    }
}
