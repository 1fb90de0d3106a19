// Stand-in for DOTween's tween types: Tween (time, loops), Tweener (one Vector3 from its start to
// an end, with DOTween's default OutQuad ease) and Sequence (tweens placed on a timeline).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isRelative;
        internal bool started;
        internal float elapsed;
        internal float sequenceStart;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Reads the start values, on the tween's first update.
        internal abstract void Startup();

        // Shows the tween at `time` seconds into one loop.
        internal abstract void Apply(float time);

        // Shows the tween at `time` seconds into its whole play, loops included.
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = FullDuration;
            time = Math.Max(0f, Math.Min(time, full));
            int loop = 0;
            float local = duration;
            if (time >= full)
            {
                loop = loops - 1;
            }
            else if (duration > 0f)
            {
                loop = (int)(time / duration);
                local = time - loop * duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Apply(local);
        }

        // True once the tween has played to its end.
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            Goto(elapsed);
            return elapsed >= FullDuration;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Func<Vector3, Vector3, float, Vector3> lerp;
        Vector3 startValue;
        Vector3 endValue;

        // lerp: how the value goes from start to end; null for a straight line.
        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp ?? ((a, b, t) => a + (b - a) * t);
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative) endValue = startValue + endValue;
        }

        internal override void Apply(float time)
        {
            float t = duration > 0f ? time / duration : 1f;
            t = 1f - (1f - t) * (1f - t);
            setter(lerp(startValue, endValue, t));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        internal float lastStart;

        internal void Place(float at, Tween tween)
        {
            DOTween.Unplay(tween);
            tween.sequenceStart = at;
            tweens.Add(tween);
            lastStart = at;
            duration = Math.Max(duration, at + tween.FullDuration);
        }

        internal override void Startup()
        {
        }

        // A tween not reached yet keeps its target untouched until it is.
        internal override void Apply(float time)
        {
            foreach (Tween tween in tweens)
            {
                float local = time - tween.sequenceStart;
                if (local < 0f && !tween.started) continue;
                tween.Goto(local);
            }
        }
    }
}
