// Stand-in for DOTween (DG.Tweening) shortcut extensions (DO*): tween the values of the components the game calls them on.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform: move, scale, rotate ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 0, endValue, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 1, endValue, snapping);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 2, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, 2, endValue, false);
        }

        /// <summary>Rotates the world euler angles the shorter way round on each axis.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s = target.eulerAngles;
                Vector3 d = endValue - s;
                d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
                return e => target.eulerAngles = s + d * e;
            });
        }

        // ---- Transform: jump, punch, shake ----

        /// <summary>A sequence that arcs numJumps times (peak jumpPower above the straight line) and lands on endValue.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, target, duration, strength, vibrato, randomness, snapping, fadeOut);
        }

        // ---- Camera ----

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return Float(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, target.transform, duration, strength, vibrato, randomness, false, fadeOut);
        }

        // ---- Colours and alpha ----

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Colour(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Colour(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Colour(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue));
        }

        public static Tweener DOColor(this TextMeshProUGUI target, Color endValue, float duration)
        {
            return Colour(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        }

        /// <summary>Fades the volume.</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        // ---- Builders ----

        private static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, () =>
            {
                float s = get();
                return e => set(s + (end - s) * e);
            });
        }

        private static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s = get();
                return e => set(Snap(s + (end - s) * e, snapping));
            });
        }

        /// <summary>Tweens one axis (0 x, 1 y, 2 z) and leaves the others as they are at each step.</summary>
        private static Tweener Axis(object target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float end, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 v0 = get();
                float s = axis == 0 ? v0.x : axis == 1 ? v0.y : v0.z;
                return e =>
                {
                    Vector3 v = get();
                    float x = s + (end - s) * e;
                    x = snapping ? (float)Math.Round(x) : x;
                    if (axis == 0) { v.x = x; } else if (axis == 1) { v.y = x; } else { v.z = x; }
                    set(v);
                };
            });
        }

        private static Tweener Colour(object target, float duration, Func<Color> get, Action<Color> set, Color end)
        {
            return new Tweener(target, duration, () =>
            {
                Color s = get();
                return e => set(new Color(s.r + (end.r - s.r) * e, s.g + (end.g - s.g) * e, s.b + (end.b - s.b) * e, s.a + (end.a - s.a) * e));
            });
        }

        private static Tweener Fade(object target, float duration, Func<Color> get, Action<Color> set, float end)
        {
            return new Tweener(target, duration, () =>
            {
                float s = get().a;
                return e =>
                {
                    Color c = get();
                    c.a = s + (end - s) * e;
                    set(c);
                };
            });
        }

        private static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float power, int jumps, float duration, bool snapping)
        {
            jumps = Math.Max(1, jumps);
            Tweener arc = new Tweener(target, duration, () =>
            {
                Vector3 s = get();
                return e =>
                {
                    float f = e >= 1f ? 0f : e * jumps % 1f;
                    Vector3 v = s + (end - s) * e;
                    v.y += power * 4f * f * (1f - f);
                    set(Snap(v, snapping));
                };
            }).SetEase(Ease.Linear);
            Sequence seq = DOTween.Sequence().Append(arc);
            seq.target = target;
            return seq;
        }

        /// <summary>Decaying oscillation around the start value: vibrato half-waves; elasticity scales the swings back past the start.</summary>
        private static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int halfWaves = Math.Max(1, vibrato);
            float elastic = Mathf.Clamp01(elasticity);
            return new Tweener(target, duration, () =>
            {
                Vector3 s = get();
                return e =>
                {
                    float k = (float)Math.Sin(Math.PI * halfWaves * e);
                    if (k < 0f) { k *= elastic; }
                    set(e >= 1f ? s : s + punch * (k * (1f - e)));
                };
            });
        }

        /// <summary>Random offsets in x and y (UnityEngine.Random, so a seed repeats them), linked piecewise; ends back at the start.</summary>
        private static Tweener Shake(object target, Transform transform, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            int n = Math.Max(2, (int)(Math.Max(1, vibrato) * duration));
            var points = new Vector3[n + 1];
            double angle = UnityEngine.Random.value * 360.0;
            for (int i = 1; i < n; i++)
            {
                float size = strength * (fadeOut ? 1f - (float)i / n : 1f);
                angle = angle + 180.0 + (UnityEngine.Random.value * 2.0 - 1.0) * randomness;
                double rad = angle * Math.PI / 180.0;
                points[i] = new Vector3((float)Math.Cos(rad) * size, (float)Math.Sin(rad) * size, 0f);
            }
            return new Tweener(target, duration, () =>
            {
                Vector3 s = transform.localPosition;
                return e =>
                {
                    float x = Mathf.Clamp01(e) * n;
                    int i = Math.Min((int)x, n - 1);
                    Vector3 offset = points[i] + (points[i + 1] - points[i]) * (x - i);
                    transform.localPosition = Snap(s + offset, snapping);
                };
            }).SetEase(Ease.Linear);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        private static float Wrap(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f) { degrees -= 360f; }
            if (degrees < -180f) { degrees += 360f; }
            return degrees;
        }
    }
}
