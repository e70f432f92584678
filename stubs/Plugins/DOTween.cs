// Replaces the DOTween tweening plug-in (DG.Tweening): tweens stepped on the engine's frames, every ease linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InQuint,
        InExpo,
        OutExpo,
        InBack,
        OutBack,
        OutElastic,
        OutFlash
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Ticked += Update;
            Engine.Unloading += Clear;
        }

        public static void Init()
        {
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, LerpInt);
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, LerpFloat);
        }

        internal static Tweener Create<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> eval)
        {
            var tween = new TweenerCore<T>(getter, setter, endValue, eval);
            tween.target = target;
            tween.duration = duration;
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        /// <summary>
        /// The tweens made on target, the one the shortcut was called on (a transform, graphic or canvas group).
        /// </summary>
        internal static List<Tween> TweensOf(Component target)
        {
            return tweens.FindAll(t => ReferenceEquals(t.target, target));
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }
                // Unity's null: the target was destroyed.
                if (!ReferenceEquals(tween.target, null) && tween.target == null)
                {
                    tween.active = false;
                    tweens.Remove(tween);
                    continue;
                }
                tween.Step(deltaTime);
            }
        }

        private static void Clear()
        {
            foreach (var tween in tweens)
            {
                tween.active = false;
            }
            tweens.Clear();
        }

        internal static int LerpInt(int a, int b, float p)
        {
            return p >= 1f ? b : (int)Math.Round(a + (b - a) * (double)p);
        }

        internal static float LerpFloat(float a, float b, float p)
        {
            return p >= 1f ? b : a + (b - a) * p;
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float p)
        {
            return p >= 1f ? b : new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        internal static Color LerpColor(Color a, Color b, float p)
        {
            return p >= 1f ? b : new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
        }
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;
        internal bool active = true;
        internal bool started;
        private float elapsed;

        internal bool IsInfinite
        {
            get { return loops == -1 || loops == int.MaxValue; }
        }

        /// <summary>Reads the start value from the target.</summary>
        internal abstract void Begin();

        /// <summary>Sets the target to the value at progress p (0 = start, 1 = end) of one loop.</summary>
        internal abstract void Apply(float p);

        internal void Step(float deltaTime)
        {
            if (delay > 0f)
            {
                delay -= deltaTime;
                if (delay > 0f)
                {
                    return;
                }
                deltaTime = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;

            int loop = duration > 0f ? (int)(elapsed / duration) : 0;
            float p = duration > 0f ? (elapsed - loop * duration) / duration : 1f;
            bool done = !IsInfinite && (duration <= 0f || loop >= loops);
            if (done)
            {
                loop = loops - 1;
                p = 1f;
            }
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p);
            if (done)
            {
                Finish();
            }
        }

        /// <summary>
        /// Jumps to the end of the last loop and fires OnComplete; infinite loops have no end, so they stay as they are.
        /// </summary>
        public void Complete()
        {
            if (!active || IsInfinite)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            Finish();
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForCompletionInstruction(this);
        }

        internal void Drop()
        {
            active = false;
            DOTween.Remove(this);
        }

        private void Finish()
        {
            Drop();
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>Sets the target to the given end value now and tweens back to the value it had.</summary>
        internal abstract void SwapToFrom();
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> eval;
        private T startValue;
        private T endValue;

        public TweenerCore(Func<T> getter, Action<T> setter, T endValue, Func<T, T, float, T> eval)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.eval = eval;
        }

        internal override void Begin()
        {
            startValue = getter();
        }

        internal override void Apply(float p)
        {
            setter(eval(startValue, endValue, p));
        }

        internal override void SwapToFrom()
        {
            startValue = endValue;
            endValue = getter();
            started = true;
            setter(startValue);
        }
    }

    internal sealed class WaitForCompletionInstruction : CustomYieldInstruction
    {
        private readonly Tween tween;

        public WaitForCompletionInstruction(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return tween.active; }
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Takes a null tween and does nothing, as the game relies on.</summary>
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.Drop();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// The ease is ignored, so every tween runs linearly. DOTween itself shapes the progress by
        /// the chosen ease, and uses OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        /// <summary>
        /// The ease and the overshoot are both ignored. In DOTween the overshoot sets how far the
        /// Back eases go past their ends.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.SwapToFrom();
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.LerpVector3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration, DOTween.LerpFloat);
        }

        /// <summary>
        /// The snapping argument is ignored, so y takes fractional values. In DOTween, snapping
        /// rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Create(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.LerpVector3);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Create(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, RotationEval(mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Create(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, RotationEval(mode));
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return DOTween.Create(target, () => target.localScale, v => target.localScale = v, punch, duration, PunchEval(vibrato, elasticity));
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return DOTween.Create(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, PunchEval(vibrato, elasticity));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.alpha, a => target.alpha = a, endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Create(target, () => target.color, c => target.color = c, endValue, duration, DOTween.LerpColor);
        }

        /// <summary>Completes the tweens made on target (a transform, graphic or canvas group).</summary>
        public static void DOComplete(this Component target)
        {
            foreach (var tween in DOTween.TweensOf(target))
            {
                tween.Complete();
            }
        }

        public static void DOKill(this Component target, bool complete)
        {
            foreach (var tween in DOTween.TweensOf(target))
            {
                if (complete)
                {
                    tween.Complete();
                }
                tween.Drop();
            }
        }

        /// <summary>Fast turns each axis the short way round; FastBeyond360 goes the whole way given.</summary>
        private static Func<Vector3, Vector3, float, Vector3> RotationEval(RotateMode mode)
        {
            return (start, end, p) =>
            {
                if (p >= 1f)
                {
                    return end;
                }
                if (mode == RotateMode.Fast)
                {
                    end = new Vector3(start.x + ShortAngle(end.x - start.x), start.y + ShortAngle(end.y - start.y), start.z + ShortAngle(end.z - start.z));
                }
                return DOTween.LerpVector3(start, end, p);
            };
        }

        private static float ShortAngle(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        /// <summary>
        /// Swings around the start by punch, vibrato half-waves dying out linearly; elasticity (0..1) scales the swings
        /// back past the start. Ends exactly at the start.
        /// </summary>
        private static Func<Vector3, Vector3, float, Vector3> PunchEval(int vibrato, float elasticity)
        {
            return (start, punch, p) =>
            {
                if (p >= 1f)
                {
                    return start;
                }
                float wave = (float)Math.Sin(p * Math.PI * Math.Max(vibrato, 1));
                if (wave < 0f)
                {
                    wave *= Math.Clamp(elasticity, 0f, 1f);
                }
                float s = wave * (1f - p);
                return new Vector3(start.x + punch.x * s, start.y + punch.y * s, start.z + punch.z * s);
            };
        }
    }
}
