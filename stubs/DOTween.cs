// Replacement for DOTween: tweens for real, driven by the stand-in engine's frame loop (UnityHost.Step).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum Ease
    {
        Linear,
        InSine,
        InCubic,
        InOutCubic,
        InOutBack
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        // The transform the tween animates (null for DOTween.To); the tween is dropped once it is destroyed.
        internal Transform m_Target;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        /// <summary>
        /// Without SetEase the ease here is Linear, the enum's first value; DOTween itself defaults
        /// to OutQuad.
        /// </summary>
        internal Ease m_Ease;
        internal Action m_OnComplete;
        internal bool m_Paused;
        internal bool m_Killed;
        private double m_Elapsed;
        private int m_LoopsDone;

        protected Tween(Transform target, float duration)
        {
            m_Target = target;
            m_Duration = duration;
            TweenRunner.s_Tweens.Add(this);
        }

        public void Kill()
        {
            m_Killed = true;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void Play()
        {
            m_Paused = false;
        }

        // t: the eased progress of the current loop, 0 at its start, 1 at its end.
        protected abstract void Apply(float t);

        // Called at the end of each loop of an Incremental tween: the next loop goes on from here.
        protected abstract void Increment();

        private bool Backward
        {
            get { return m_LoopType == LoopType.Yoyo && m_LoopsDone % 2 == 1; }
        }

        internal void Update(float deltaTime)
        {
            m_Elapsed += deltaTime;
            while (m_Elapsed >= m_Duration)
            {
                Apply(Backward ? 0f : 1f);
                m_LoopsDone++;
                if (m_Loops >= 0 && m_LoopsDone >= m_Loops)
                {
                    m_Killed = true;
                    m_OnComplete?.Invoke();
                    return;
                }
                m_Elapsed -= m_Duration;
                if (m_LoopType == LoopType.Incremental)
                {
                    Increment();
                }
            }
            float p = (float)(m_Elapsed / m_Duration);
            Apply(Evaluate(m_Ease, Backward ? 1f - p : p));
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
                case Ease.InOutBack:
                    const float c = 1.70158f * 1.525f;
                    return t < 0.5f
                        ? (2f * t) * (2f * t) * ((c + 1f) * 2f * t - c) / 2f
                        : ((2f * t - 2f) * (2f * t - 2f) * ((c + 1f) * (2f * t - 2f) + c) + 2f) / 2f;
                default:
                    return t;
            }
        }
    }

    // Moves a Vector3 value from its value at creation to an end value.
    public class Tweener : Tween
    {
        protected readonly Action<Vector3> m_Setter;
        protected Vector3 m_From;
        private Vector3 m_To;

        internal Tweener(Transform target, Vector3 from, Action<Vector3> setter, Vector3 end, float duration)
            : base(target, duration)
        {
            m_Setter = setter;
            m_From = from;
            m_To = end;
        }

        protected override void Apply(float t)
        {
            m_Setter(m_From + (m_To - m_From) * t);
        }

        protected override void Increment()
        {
            Vector3 change = m_To - m_From;
            m_From = m_To;
            m_To += change;
        }
    }

    // Random rotation offsets that shrink to nothing; ends on the start rotation.
    internal class ShakeTweener : Tweener
    {
        private static readonly System.Random s_Random = new System.Random();
        private readonly Vector3 m_Strength;
        private readonly int m_Shakes;
        private int m_Shake = -1;
        private Vector3 m_Offset;

        internal ShakeTweener(Transform target, float duration, Vector3 strength, int vibrato)
            : base(target, target.eulerAngles, v => target.eulerAngles = v, target.eulerAngles, duration)
        {
            m_Strength = strength;
            m_Shakes = Math.Max(1, (int)(vibrato * duration));
        }

        protected override void Apply(float t)
        {
            int shake = (int)(t * m_Shakes);
            if (shake != m_Shake)
            {
                m_Shake = shake;
                m_Offset = new Vector3(m_Strength.x * Next(), m_Strength.y * Next(), m_Strength.z * Next());
            }
            m_Setter(t >= 1f ? m_From : m_From + m_Offset * (1f - t));
        }

        private static float Next()
        {
            return (float)(s_Random.NextDouble() * 2 - 1);
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(null, new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.position, v => target.position = v, endValue, duration);
        }

        // Both modes interpolate the Euler angles straight to the end value.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tweener(target, target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        // The stand-in's rotation is the object's own: the same as DORotate.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return target.DORotate(endValue, duration, mode);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            // The randomness argument is ignored here, while DOTween uses it to vary each shake's
            // direction.
            return new ShakeTweener(target, duration, strength, vibrato);
        }

        // Kills the tweens of this component's transform.
        public static void DOKill(this Component target)
        {
            foreach (Tween tween in TweenRunner.s_Tweens)
            {
                if (ReferenceEquals(tween.m_Target, target.transform))
                {
                    tween.m_Killed = true;
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        // loops -1: forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        // Runs after the last loop.
        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }

    internal static class TweenRunner
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        // Called by UnityHost.Step once a frame, after the behaviours' Update.
        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Target is not null && tween.m_Target == null)
                {
                    tween.m_Killed = true;
                }
                if (!tween.m_Killed && !tween.m_Paused)
                {
                    tween.Update(deltaTime);
                }
            }
            s_Tweens.RemoveAll(tween => tween.m_Killed);
        }

        // Called by UnityHost.Reset: drops every tween.
        internal static void Clear()
        {
            s_Tweens.Clear();
        }
    }
}
