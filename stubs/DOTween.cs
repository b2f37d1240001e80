// Stand-in for DOTween (DG.Tweening): real tweens of transforms, canvas groups and UI graphics,
// with easing, delays, loops, sequences and callbacks, advanced by UnityEngine.EngineLoop.Step.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InBack, OutBack, InOutBack, OutBounce, InBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, active = true, playing = true, nested, completeFired, captured = true;
        internal TweenCallback onComplete, onUpdate;
        private float _elapsed;

        /// <summary>Delay plus all loops; an infinite tween counts one loop.</summary>
        internal float FullDuration { get { return delay + duration * (loops < 0 ? 1 : loops); } }

        public bool IsActive() { return active; }
        public bool IsPlaying() { return active && playing; }
        public void Pause() { playing = false; }
        public void Play() { playing = true; }

        /// <summary>With complete, jumps to the end first (OnComplete fires unless the loops are infinite).</summary>
        public void Kill(bool complete = false) { if (active && complete) Complete(); active = false; }

        public void Complete()
        {
            if (!active) return;
            if (loops < 0) { if (!captured) Capture(); Goto(duration, CurrentLoop()); }
            else GotoTotal(FullDuration);
            if (!nested) active = false;
        }

        private int CurrentLoop() { return duration > 0f ? (int)(Math.Max(0f, _elapsed - delay) / duration) : 0; }

        internal bool TargetDestroyed { get { return target is UnityEngine.Object o && !o; } }

        internal void Tick(float dt) { if (active && playing) GotoTotal(_elapsed + dt); }

        /// <summary>Moves to a time since the start (delay and loops included), firing callbacks.</summary>
        internal void GotoTotal(float total)
        {
            if (TargetDestroyed) { active = false; return; }
            _elapsed = total;
            float p = total - delay;
            if (p < 0f) return;
            if (!captured) Capture();
            bool finished = duration <= 0f ? true : loops >= 0 && p >= duration * loops;
            if (finished)
            {
                Goto(duration, Math.Max(loops, 1) - 1);
                Fire(onUpdate);
                if (completeFired) return;
                completeFired = true;
                if (!nested) active = false;
                Fire(onComplete);
                return;
            }
            int loop = (int)(p / duration);
            Goto(p - loop * duration, loop);
            Fire(onUpdate);
        }

        internal static void Fire(TweenCallback cb)
        {
            try { cb?.Invoke(); }
            catch (Exception e) { EngineLoop.Report(e); }
        }

        internal virtual void Capture() { captured = true; }
        internal virtual void Rewind() { completeFired = false; _elapsed = 0f; }

        /// <summary>Applies the state at a position inside one loop.</summary>
        internal abstract void Goto(float position, int loop);

        internal float Eased(float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Mathf.Pow(2f * t, 2f) * ((c2 + 1f) * 2f * t - c2) / 2f
                        : (Mathf.Pow(2f * t - 2f, 2f) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1f - Bounce(1f - t);
                default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
            }
        }

        private static float Bounce(float t)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (t < 1f / d1) return n1 * t * t;
            if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
            if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
            t -= 2.625f / d1;
            return n1 * t * t + 0.984375f;
        }
    }

    /// <summary>Animates some floats from their value when captured to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Func<float[]> _get;
        private readonly Action<float[]> _set;
        private readonly float[] _end;
        private readonly bool _punch;
        private float[] _from, _change;

        internal Tweener(object target, float duration, Func<float[]> get, Action<float[]> set, float[] end, bool punch = false)
        {
            this.target = target;
            this.duration = duration;
            (_get, _set, _end, _punch) = (get, set, end, punch);
            Capture();
        }

        internal override void Capture()
        {
            base.Capture();
            _from = _get();
            _change = new float[_from.Length];
            for (int i = 0; i < _from.Length; i++) _change[i] = _punch ? _end[i] : _end[i] - _from[i];
        }

        internal override void Goto(float position, int loop)
        {
            float t = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float e = Eased(backwards ? 1f - t : t);
            float f = _punch ? (t >= 1f ? 0f : Mathf.Sin(e * Mathf.PI)) : loopType == LoopType.Incremental ? loop + e : e;
            var v = new float[_from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = _from[i] + _change[i] * f;
            _set(v);
        }
    }

    /// <summary>Runs its tweens one after another (Join runs one alongside the previous).</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item { public float start; public Tween tween; public TweenCallback callback; public bool touched; }

        private readonly List<Item> _items = new List<Item>();
        private float _lastStart;
        private int _loop = -1;

        internal Sequence() { ease = Ease.Linear; }

        private Sequence Add(float start, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                DOTween.Tweens.Remove(t);
                t.nested = true;
                t.captured = false;
                duration = Math.Max(duration, start + t.FullDuration);
            }
            _items.Add(new Item { start = start, tween = t, callback = cb });
            return this;
        }

        public Sequence Append(Tween t) { _lastStart = duration; return Add(duration, t, null); }
        public Sequence Join(Tween t) { return Add(_lastStart, t, null); }
        public Sequence AppendInterval(float interval) { _lastStart = duration; duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { return Add(duration, null, callback); }

        internal override void Goto(float position, int loop)
        {
            bool yoyo = loopType == LoopType.Yoyo;
            if (loop != _loop)
            {
                if (_loop >= 0) Drive(yoyo && _loop % 2 == 1 ? 0f : duration); // finish the loop left behind
                for (int i = _items.Count - 1; i >= 0 && _loop >= 0 && !yoyo; i--)
                {
                    var it = _items[i];
                    if (it.touched && it.tween != null) { it.tween.Goto(0f, 0); it.tween.Rewind(); }
                    it.touched = false;
                }
                _loop = loop;
            }
            float t = duration > 0f ? Eased(Mathf.Clamp01(position / duration)) * duration : 0f;
            Drive(yoyo && loop % 2 == 1 ? duration - t : t);
        }

        private void Drive(float t)
        {
            foreach (var it in _items.ToArray())
            {
                if (t < it.start && !it.touched) continue;
                bool first = !it.touched;
                it.touched = true;
                if (it.callback != null) { if (first) Fire(it.callback); }
                else if (it.tween.active) it.tween.GotoTotal(Mathf.Clamp(t - it.start, 0f, it.tween.FullDuration));
            }
        }

        internal override void Rewind() { base.Rewind(); _loop = -1; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { Tweens.Add(t); return t; }

        /// <summary>Kills every tween; complete jumps each to its end first.</summary>
        public static int KillAll(bool complete = false)
        {
            var all = Tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            Tweens.RemoveAll(t => !t.active);
            return all.Length;
        }

        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in Tweens.ToArray())
                if (t.active && target != null && Equals(t.target, target)) { t.Kill(complete); n++; }
            Tweens.RemoveAll(t => !t.active);
            return n;
        }

        internal static void Update(float scaledDelta, float unscaledDelta)
        {
            foreach (var t in Tweens.ToArray()) t.Tick(t.isIndependentUpdate ? unscaledDelta : scaledDelta);
            Tweens.RemoveAll(t => !t.active);
        }

        internal static void Clear()
        {
            foreach (var t in Tweens) t.active = false;
            Tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }

        /// <summary>loops = -1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }

        /// <summary>true: the tween runs on unscaled time (keeps going while timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }

        /// <summary>The start value is taken again when the delay is over.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; t.captured = delay <= 0f; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return DOTween.Add(new Tweener(target, duration, () => new[] { get() }, v => set(v[0]), new[] { end }));
        }

        private static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool punch = false)
        {
            return DOTween.Add(new Tweener(target, duration, () => { var v = get(); return new[] { v.x, v.y, v.z }; },
                v => set(new Vector3(v[0], v[1], v[2])), new[] { end.x, end.y, end.z }, punch));
        }

        private static Vector3 SetX(Vector3 p, float x) { p.x = x; return p; }
        private static Vector3 SetY(Vector3 p, float y) { p.y = y; return p; }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => To(g, duration, () => g.alpha, v => g.alpha = v, endValue);
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => To(g, duration, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), endValue);
        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
            => To(image, duration, () => image.fillAmount, v => image.fillAmount = v, endValue);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return DOTween.Add(new Tweener(g, duration, () => new[] { g.color.r, g.color.g, g.color.b, g.color.a },
                v => g.color = new Color(v[0], v[1], v[2], v[3]), new[] { endValue.r, endValue.g, endValue.b, endValue.a }));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, () => t.localScale, v => t.localScale = v, endValue);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, () => t.position, v => t.position = v, endValue);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);

        // Each axis shortcut sets only its own axis, so a DOMoveX and a DOMoveY can run together.
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.position.x, v => t.position = SetX(t.position, v), endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.position.y, v => t.position = SetY(t.position, v), endValue);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.localPosition.x, v => t.localPosition = SetX(t.localPosition, v), endValue);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.localPosition.y, v => t.localPosition = SetY(t.localPosition, v), endValue);
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
            => To(t, duration, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue);
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
            => To(t, duration, () => t.anchoredPosition.y, v => t.anchoredPosition = SetY(t.anchoredPosition, v), endValue);

        // Rotations animate the Euler angles; with Incremental loops the rotation keeps adding up.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue);

        /// <summary>The scale goes out by punch and back again (vibrato and elasticity are ignored).</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => To(t, duration, () => t.localScale, v => t.localScale = v, punch, true);

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
