// Stand-in for DOTween's extension methods: the Transform shortcuts (DOMove, DOMoveX, DOMoveY,
// DORotate, DOScaleY), the settings (SetLoops, SetRelative, sequence Append, Join, Insert) and
// Duration.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f), duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0f, endValue, 0f), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z), new Vector3(0f, endValue, 0f), duration);
        }

        // Euler angles, the shorter way round on each axis (DOTween's default rotate mode).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (a, b, t) => a + new Vector3(Shortest(a.x, b.x), Shortest(a.y, b.y), Shortest(a.z, b.z)) * t));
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
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        /// <summary>
        /// No check precedes Place, here or in Join and Insert: a null tween throws, and a tween
        /// already in a sequence, or a sequence that has started, still takes it. DOTween instead
        /// skips such a call with a warning and returns the sequence unchanged.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Place(s.duration, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Place(s.lastStart, t);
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
        public static float Duration(this Tween t)
        {
            return t.FullDuration;
        }
    }
}
