// Stand-in for DOTween (DG.Tweening) settings, sequence and control extensions; control calls accept a null tween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) { t.delay = System.Math.Max(0f, delay); }
            return t;
        }

        /// <summary>-1 (any negative) loops forever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) { t.loops = loops < 0 ? -1 : System.Math.Max(1, loops); }
            return t;
        }

        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            if (t == null || p == null) { return t; }
            if (p.loops.HasValue) { t.SetLoops(p.loops.Value); }
            if (p.ease.HasValue) { t.ease = p.ease.Value; }
            if (p.delay.HasValue) { t.SetDelay(p.delay.Value); }
            return t;
        }

        /// <summary>Replaces any earlier OnComplete callback.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) { t.onComplete = action; }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) { s.Add(s.duration, t); }
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null) { s.Add(atPosition, t); }
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Jumps to the end (an endless loop: the end of the current loop) and fires OnComplete;
        /// withCallbacks false skips the callbacks of nested tweens.</summary>
        public static void Complete(this Tween t, bool withCallbacks = true)
        {
            if (t != null) { t.CompleteInternal(withCallbacks); }
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) { return; }
            if (complete) { t.CompleteInternal(true); }
            if (t.active) { t.KillInternal(); }
        }

        public static bool IsComplete(this Tween t) { return t != null && t.completed; }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) { return 0f; }
            if (includeLoops || t.duration <= 0f) { return t.position; }
            return t.position - t.currentLoop * t.duration;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) { return 0f; }
            return includeLoops ? t.FullDuration : t.duration;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) { t.playing = false; }
            return t;
        }

        /// <summary>Goes back to the start values (if the tween had started) and pauses.</summary>
        public static void Rewind(this Tween t)
        {
            if (t == null || !t.active) { return; }
            t.RewindInternal();
            t.playing = false;
        }
    }
}
