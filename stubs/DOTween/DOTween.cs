// Stand-in for DOTween (DG.Tweening): the entry points the sample scripts call. Tweens play on
// their own from the next frame, over scaled frame time, advanced by a hidden driver object that
// is created when the first tween is made (again after the engine stand-in has destroyed it).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { ErrorsOnly }

    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        // Safe mode: a tween whose target fails is killed instead of stopping the frame.
        public static bool useSafeMode = true;

        static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent driver;

        // Nothing is recycled and nothing logged here, whatever the settings.
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode != null) DOTween.useSafeMode = useSafeMode.Value;
            EnsureDriver();
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Play(new Tweener(getter, setter, endValue, duration, null));
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            EnsureDriver();
            active.Add(tween);
            return tween;
        }

        // A tween put in a sequence is played by the sequence.
        internal static void Unplay(Tween tween)
        {
            active.Remove(tween);
        }

        static void EnsureDriver()
        {
            if (driver != null) return;
            active.Clear();
            driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in active.ToArray())
            {
                bool done;
                try
                {
                    done = tween.Advance(deltaTime);
                }
                catch (Exception)
                {
                    if (!useSafeMode) throw;
                    done = true;
                }
                if (done) active.Remove(tween);
            }
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
