// Stand-in for DOTween (DG.Tweening) core: tweens, sequences and easing, advanced by the stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, OutSine, OutQuad, InCirc, OutElastic, InOutElastic, InBack, OutBack, InOutBack, OutBounce
    }

    /// <summary>Base of tweeners and sequences. Timing: delay, then loops of duration; position excludes the delay.</summary>
    public abstract class Tween
    {
        public float easeOvershootOrAmplitude = 1.70158f;

        internal Ease ease = Ease.OutQuad;
        internal float delay, duration, delayElapsed, position;
        internal int loops = 1, currentLoop;
        internal bool autoKill = true, active = true, playing = true, started, completed, inSequence;
        internal object target;
        internal TweenCallback onComplete;

        internal bool Infinite { get { return loops < 0; } }
        internal float FullDuration { get { return Infinite ? float.PositiveInfinity : duration * loops; } }
        /// <summary>Span inside a parent sequence: delay plus one pass of all loops (infinite counts once).</summary>
        internal float Span { get { return delay + duration * Math.Max(loops, 1); } }

        protected Tween() { TweenManager.Add(this); }

        /// <summary>Captures start values; false when the tween was killed meanwhile.</summary>
        protected virtual bool Startup() { return true; }

        /// <summary>Shows the state at local time within one loop.</summary>
        protected abstract void Render(float local, bool fireNested);

        /// <summary>Called when a loop ends and the next begins (sequences reset their children).</summary>
        protected virtual void NextLoop(bool fireNested) { }

        internal virtual void RewindInternal()
        {
            if (started && active) { Render(0f, false); }
            position = 0f;
            delayElapsed = 0f;
            currentLoop = 0;
            completed = false;
        }

        internal void Advance(float dt)
        {
            if (!active || !playing || inSequence) { return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) { return; }
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            GoTo(position + dt, true);
        }

        /// <summary>Moves a child of a sequence to a time measured from its insertion point (delay included).</summary>
        internal void GoToLocal(float t, bool fire)
        {
            if (t < delay) { return; }
            delayElapsed = delay;
            GoTo(t - delay, fire, fire);
        }

        internal void GoTo(float p, bool fireNested, bool fireOwn = true)
        {
            if (!active) { return; }
            if (TargetGone()) { KillInternal(); return; }
            if (!started)
            {
                started = true;
                if (!SafeStartup()) { return; }
            }
            if (Infinite && duration <= 0f) { loops = 1; }
            bool end = p >= FullDuration;
            if (end) { p = FullDuration; }
            int loop = end ? Math.Max(loops - 1, 0) : (duration > 0f ? (int)(p / duration) : 0);
            float local = end ? duration : p - loop * duration;
            position = p;
            while (currentLoop < loop && active)
            {
                Render(duration, fireNested);
                currentLoop++;
                NextLoop(fireNested);
            }
            if (!active) { return; }
            Render(local, fireNested);
            if (!active || !end || completed) { return; }
            completed = true;
            playing = false;
            if (fireOwn) { Invoke(onComplete); }
            if (autoKill && !inSequence) { KillInternal(); }
        }

        internal void CompleteInternal(bool withCallbacks)
        {
            if (!active || completed) { return; }
            if (Infinite) { loops = currentLoop + 1; }
            delayElapsed = delay;
            GoTo(FullDuration, withCallbacks);
        }

        internal virtual void KillInternal()
        {
            active = false;
            playing = false;
            TweenManager.Remove(this);
        }

        internal bool TargetGone()
        {
            return target is UnityEngine.Object o && o == null;
        }

        private bool SafeStartup()
        {
            try
            {
                if (TargetGone()) { KillInternal(); return false; }
                return Startup();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween safe mode: tween startup failed and the tween was killed: " + e.Message);
                KillInternal();
                return false;
            }
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null) { return; }
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween safe mode: a tween callback threw: " + e); }
        }
    }

    /// <summary>A tween of one value; the setter made at startup receives the eased progress (0 to 1, may overshoot).</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> startup;
        private Action<float> setter;

        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.startup = startup;
        }

        protected override bool Startup()
        {
            setter = startup();
            return true;
        }

        protected override void Render(float local, bool fireNested)
        {
            if (setter == null) { return; }
            if (TargetGone()) { KillInternal(); return; }
            float t = duration > 0f ? Mathf.Clamp01(local / duration) : 1f;
            try { setter(EaseCurves.Evaluate(ease, t, easeOvershootOrAmplitude)); }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween safe mode: tween target failed and the tween was killed: " + e.Message);
                KillInternal();
            }
        }
    }

    /// <summary>A timeline of nested tweens; the nested tweens move only with it.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float time;
            public Tween tween;
        }

        private readonly List<Item> items = new List<Item>();

        internal Sequence() { }

        internal void Add(float time, Tween tween)
        {
            if (tween == null || tween.inSequence || !tween.active) { return; }
            tween.inSequence = true;
            TweenManager.Remove(tween);
            var item = new Item { time = Math.Max(0f, time), tween = tween };
            int i = items.Count;
            while (i > 0 && items[i - 1].time > item.time) { i--; }
            items.Insert(i, item);
            duration = Math.Max(duration, item.time + tween.Span);
        }

        /// <summary>
        /// Children receive the sequence's local time unchanged, because the sequence's own ease
        /// field is never applied here. This differs from DOTween, where SetEase on a Sequence
        /// eases its whole timeline.
        /// </summary>
        protected override void Render(float local, bool fireNested)
        {
            for (int i = 0; i < items.Count && active; i++)
            {
                Item item = items[i];
                if (local >= item.time && item.tween.active && !item.tween.completed)
                {
                    item.tween.GoToLocal(local - item.time, fireNested);
                }
            }
        }

        protected override void NextLoop(bool fireNested)
        {
            ResetChildren();
        }

        internal override void RewindInternal()
        {
            if (started && active) { ResetChildren(); }
            position = 0f;
            delayElapsed = 0f;
            currentLoop = 0;
            completed = false;
        }

        private void ResetChildren()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].tween.RewindInternal();
            }
        }

        internal override void KillInternal()
        {
            base.KillInternal();
            foreach (Item item in items)
            {
                if (item.tween.active) { item.tween.KillInternal(); }
            }
        }
    }

    /// <summary>Settings kept to be applied with SetAs.</summary>
    public class TweenParams
    {
        internal int? loops;
        internal Ease? ease;
        internal float? delay;

        public TweenParams SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public TweenParams SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>Number of live tweens not nested in a sequence, paused or not (for hosts and tests).</summary>
        public static int TotalActiveTweens() { return TweenManager.Count; }
    }

    /// <summary>Keeps the free-standing tweens and advances them on each frame of the stand-in engine.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.TweenUpdate += Update;
            Engine.Resetting += KillAll;
        }

        internal static int Count { get { return tweens.Count; } }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        private static void Update(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween t in tweens.ToArray())
            {
                // Tweens advance only on scaled time, and unscaledDelta is not used. This differs
                // from DOTween, where SetUpdate can put a tween on time that ignores
                // Time.timeScale.
                t.Advance(scaledDelta);
            }
        }

        private static void KillAll()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.KillInternal();
            }
            tweens.Clear();
        }
    }

    /// <summary>Easing curves: 0 at t = 0 and 1 at t = 1; Unset means the default OutQuad.</summary>
    internal static class EaseCurves
    {
        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f) { return 0f; }
            if (t >= 1f) { return 1f; }
            const float HalfPi = (float)(Math.PI / 2);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                // The elastic curves are fixed and take no amplitude or period; only the Back
                // curves use the overshoot value here. This differs from DOTween, where
                // easeOvershootOrAmplitude and the period shape elastic eases.
                case Ease.OutElastic: return OutElastic(t);
                case Ease.InOutElastic:
                    return t < 0.5f ? (1f - OutElastic(1f - 2 * t)) / 2f : (1f + OutElastic(2 * t - 1)) / 2f;
                case Ease.InBack: return InBack(t, overshoot);
                case Ease.OutBack: return 1f - InBack(1f - t, overshoot);
                case Ease.InOutBack:
                    return t < 0.5f ? InBack(2 * t, overshoot * 1.525f) / 2f : 1f - InBack(2 - 2 * t, overshoot * 1.525f) / 2f;
                case Ease.OutBounce: return OutBounce(t);
                default: return 1f - (float)Math.Pow(1 - t, 2);
            }
        }

        private static float InBack(float t, float s) { return (s + 1f) * t * t * t - s * t * t; }

        private static float OutElastic(float t)
        {
            if (t <= 0f) { return 0f; }
            if (t >= 1f) { return 1f; }
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) { return n * t * t; }
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
