// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on engine objects. Each tween's target
// is the object it is called on (DOKill and DOTween.Kill find it by that); each takes its start
// value when it starts, after any delay.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut turns one property into a getter and a setter and hands them to a small
    /// builder (Float, Vector, Fade or Tint). The builder gives DOTween.Make a setup closure that
    /// reads the start value and returns a lerp toward the end by eased progress. Rotate and the
    /// shake build their own closures in the same way.
    /// </summary>
    public static class ShortcutExtensions
    {
        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
            => DOTween.Make(target, duration, () => { float s = get(); return e => set(s + (end - s) * e); });

        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
            => DOTween.Make(target, duration, () => { Vector3 s = get(); return e => set(Snap(Vector3.LerpUnclamped(s, end, e), snapping)); });

        /// <summary>Tweens alpha only; the colour's other channels stay as they are meanwhile.</summary>
        internal static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float duration)
            => Float(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration);

        static Tweener Tint(object target, Func<Color> get, Action<Color> set, Color end, float duration)
            => DOTween.Make(target, duration, () => { Color s = get(); return e => set(s + (end - s) * e); });

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        /// <summary>Kills this target's tweens; returns how many.</summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);

        // ---- Transform ----

        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false)
            => Vector(t, () => t.position, v => t.position = v, end, duration, snapping);

        public static Tweener DOMoveX(this Transform t, float end, float duration)
            => Float(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, end, duration);

        public static Tweener DOMoveY(this Transform t, float end, float duration)
            => Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, end, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
            => Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
            => Float(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, end, duration);

        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration)
            => Float(t, () => t.localPosition.z, z => { Vector3 p = t.localPosition; p.z = z; t.localPosition = p; }, end, duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
            => Vector(t, () => t.localScale, v => t.localScale = v, end, duration);

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOScaleY(this Transform t, float end, float duration)
            => Float(t, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, end, duration);

        /// <summary>Fast takes the shortest way round on each axis; FastBeyond360 goes the
        /// literal difference of the angles.</summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration, mode);

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration, mode);

        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode mode)
            => DOTween.Make(t, duration, () =>
            {
                Vector3 s = get(), d = end - s;
                if (mode == RotateMode.Fast) d = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
                return e => set(s + d * e);
            });

        static float Shortest(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        /// <summary>Shakes the local position in the x/y plane around where it started, jumping
        /// between about vibrato points a second, each roughly opposite the last (randomness is
        /// the spread in degrees), shrinking to nothing if fadeOut; it ends where it started.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => DOTween.Make(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration) + 1);
                var points = new Vector3[n + 1];
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i < n; i++)
                {
                    angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                    float size = strength * (fadeOut ? 1f - (float)i / n : 1f);
                    points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * size;
                }
                return e =>
                {
                    float x = Mathf.Clamp01(e) * n;
                    int i = Math.Min((int)x, n - 1);
                    t.localPosition = Snap(s + Vector3.LerpUnclamped(points[i], points[i + 1], x - i), snapping);
                };
            });

        // ---- UI and renderers ----

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration)
            => Float(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), end, duration);

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) => Fade(r, () => r.color, c => r.color = c, end, duration);

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) => Tint(r, () => r.color, c => r.color = c, end, duration);

        /// <summary>Image, Text and any other Graphic.</summary>
        public static Tweener DOFade(this Graphic g, float end, float duration) => Fade(g, () => g.color, c => g.color = c, end, duration);

        public static Tweener DOColor(this Graphic g, Color end, float duration) => Tint(g, () => g.color, c => g.color = c, end, duration);

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) => Float(g, () => g.alpha, a => g.alpha = a, end, duration);

        public static Tweener DOFade(this AudioSource a, float end, float duration) => Float(a, () => a.volume, v => a.volume = v, end, duration);

        public static Tweener DOOrthoSize(this Camera c, float end, float duration)
            => Float(c, () => c.orthographicSize, v => c.orthographicSize = v, end, duration);
    }
}
