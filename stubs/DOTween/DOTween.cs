// Stand-in for DOTween (DG.Tweening): tweens that move a value from where it is when they start
// to an end value over frames, shaped by an ease or an AnimationCurve, with delay, loops, scaled
// or unscaled time, callbacks, pause/play and kill. A hidden DontDestroyOnLoad object, made on
// first use, advances every tween once a frame from its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal object target;
        internal float duration, delayLeft, elapsed;
        internal Func<Action<float>> setup;
        Action<float> apply;
        Ease ease = Ease.OutQuad;
        AnimationCurve curve;
        int loops = 1, loop;
        LoopType loopType;
        bool unscaled, paused, started, atOnce;
        internal bool killed;
        TweenCallback onUpdate, onComplete;

        internal Tweener() { }

        public Tweener SetEase(Ease e) { ease = e; curve = null; return this; }
        public Tweener SetEase(AnimationCurve c) { curve = c; return this; }
        /// <summary>-1 loops forever.</summary>
        public Tweener SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        /// <summary>True runs on unscaled time, so the tween plays while timeScale is 0.</summary>
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tweener SetDelay(float delay) { delayLeft = delay; return this; }
        public Tweener OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener Pause() { paused = true; return this; }
        public Tweener Play() { paused = false; return this; }

        /// <summary>A zero-duration tween sets its end value at once, when it is made; its
        /// OnComplete runs at the next tween update, so callbacks chained after it still run.</summary>
        internal void ApplyAtOnce()
        {
            started = atOnce = true;
            apply = setup();
            apply(1f);
        }

        internal void Tick()
        {
            if (killed) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            if (paused) return;
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!started)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                started = true;
                apply = setup();
            }
            bool done = atOnce;
            if (!atOnce)
            {
                elapsed += dt;
                while (elapsed >= duration && (loops < 0 || loop < loops - 1)) { elapsed -= duration; loop++; }
                if (elapsed >= duration) { elapsed = duration; done = true; }
                float p = elapsed / duration;
                apply(Eased(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p));
            }
            onUpdate?.Invoke();
            if (!done || killed) return;
            killed = true;
            onComplete?.Invoke();
        }

        float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 1) / 3;
            switch (((int)ease - 1) % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        // The "in" half of each ease family: sine, quad, cubic, back (back dips below 0, so its
        // "out" form overshoots the end before settling).
        static float In(int family, float t) => family switch
        {
            0 => 1f - Mathf.Cos(t * Mathf.PI / 2f),
            1 => t * t,
            2 => t * t * t,
            _ => t * t * (2.70158f * t - 1.70158f),
        };
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static Updater updater;

        sealed class Updater : MonoBehaviour
        {
            void Update() => Tick();
            void OnDestroy() { if (updater == this) tweens.Clear(); }
        }

        /// <summary>Tweens any float through a getter and a setter; it has no target.</summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
            => Make(null, duration, () => { float s = getter(); return e => setter(s + (endValue - s) * e); });

        /// <summary>Kills the tweens of a target without completing them; returns how many.</summary>
        public static int Kill(object target)
        {
            int n = 0;
            foreach (Tweener t in tweens)
            {
                if (!t.killed && t.target != null && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            }
            return n;
        }

        /// <summary>Registers a tween; setup runs when it starts, takes the start value and
        /// returns what applies an eased progress (0 to 1, may overshoot).</summary>
        internal static Tweener Make(object target, float duration, Func<Action<float>> setup)
        {
            if (!updater)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideInHierarchy };
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
            }
            var tween = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(tween);
            if (duration <= 0f) tween.ApplyAtOnce();
            return tween;
        }

        static void Tick()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                try { t.Tick(); }
                catch (Exception e)
                {
                    t.killed = true;
                    Engine.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
