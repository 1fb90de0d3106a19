// Stand-in for DOTween's extension methods: the Transform shortcuts (DOMove, DOMoveX, DOMoveY,
// DORotate, DOScaleY), the settings (SetLoops, SetRelative, sequence Append, Join, Insert) and
// Duration.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> Vector(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            Action<Vector3> set = snapping ? v => setter(new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z))) : setter;
            return DOTween.Play(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, set, endValue, duration, (a, b) => a + b, DOTween.Lerp));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f), duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0f, endValue, 0f), duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Vector(() => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(0f, endValue, 0f), duration, false);
        }

        // Euler angles; Fast takes the shorter way round on each axis, the other modes go as written.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3, float, Vector3> lerp = DOTween.Lerp;
            if (mode == RotateMode.Fast)
            {
                lerp = (a, b, t) => a + new Vector3(Shortest(a.x, b.x), Shortest(a.y, b.y), Shortest(a.z, b.z)) * t;
            }
            return DOTween.Play(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, (a, b) => a + b, lerp));
        }

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Place(s.LastStart, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Place(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return includeLoops ? t.FullDuration : t.duration;
        }
    }
}
