// Stand-in for DOTween (DG.Tweening): the entry points the sample scripts call. Tweens play on
// their own from the next frame, over scaled frame time, advanced by a hidden driver object that
// is created when the first tween is made (again after the engine stand-in has destroyed it).
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        // Safe mode: a tween whose target fails is killed instead of stopping the frame.
        public static bool useSafeMode = true;
        public static bool defaultRecyclable;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent driver;

        class Settings : IDOTweenInit
        {
        }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault != null) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode != null) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour != null) DOTween.logBehaviour = logBehaviour.Value;
            EnsureDriver();
            return new Settings();
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Play(new TweenerCore<Vector3, Vector3, VectorOptions>(() => getter(), v => setter(v), endValue, duration, (a, b) => a + b, Lerp));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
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
                catch (System.Exception)
                {
                    if (!useSafeMode) throw;
                    done = true;
                }
                if (done) active.Remove(tween);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
