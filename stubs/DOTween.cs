// Stand-in for DOTween (DG.Tweening): real tweens of transforms and canvas groups, with easing,
// loops, sequences and callbacks, advanced by UnityEngine.EngineLoop.Step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's eases exist in this stub, while DOTween offers many more; OutQuad is
    /// the default ease in both.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad }

    /// <summary>
    /// This stub has no Yoyo loop type, which DOTween also offers.
    /// </summary>
    public enum LoopType { Restart, Incremental }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate, active = true, nested, completeFired, captured = true;
        internal TweenCallback onComplete;
        private float _elapsed;

        /// <summary>All loops; an infinite tween counts one loop.</summary>
        internal float FullDuration { get { return duration * (loops < 0 ? 1 : loops); } }

        /// <summary>With complete, jumps to the end first (OnComplete fires unless the loops are infinite).</summary>
        public void Kill(bool complete = false)
        {
            if (active && complete)
            {
                // With infinite loops, this stub still jumps to the end of the current loop,
                // without firing OnComplete; DOTween's complete has no effect on a tween that
                // loops forever.
                if (loops < 0) { if (!captured) Capture(); Goto(duration, CurrentLoop()); }
                else GotoTotal(FullDuration);
            }
            active = false;
        }

        private int CurrentLoop() { return duration > 0f ? (int)(_elapsed / duration) : 0; }

        internal bool TargetDestroyed { get { return target is UnityEngine.Object o && !o; } }

        internal void Tick(float dt) { if (active) GotoTotal(_elapsed + dt); }

        /// <summary>Moves to a time since the start (loops included), firing callbacks.</summary>
        internal void GotoTotal(float total)
        {
            if (TargetDestroyed) { active = false; return; }
            _elapsed = total;
            if (!captured) Capture();
            bool finished = duration <= 0f ? true : loops >= 0 && total >= duration * loops;
            if (finished)
            {
                Goto(duration, Math.Max(loops, 1) - 1);
                if (completeFired) return;
                completeFired = true;
                if (!nested) active = false;
                Fire(onComplete);
                return;
            }
            int loop = (int)(total / duration);
            Goto(total - loop * duration, loop);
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
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
            }
        }
    }

    /// <summary>Animates some floats from their value when captured to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Func<float[]> _get;
        private readonly Action<float[]> _set;
        private readonly float[] _end;
        private float[] _from, _change;

        internal Tweener(object target, float duration, Func<float[]> get, Action<float[]> set, float[] end)
        {
            this.target = target;
            this.duration = duration;
            (_get, _set, _end) = (get, set, end);
            // A standalone tween reads its start value here, when it is made, whereas DOTween
            // reads it on the tween's first update. A tween put into a sequence is read again when
            // the sequence first reaches it.
            Capture();
        }

        internal override void Capture()
        {
            base.Capture();
            _from = _get();
            _change = new float[_from.Length];
            for (int i = 0; i < _from.Length; i++) _change[i] = _end[i] - _from[i];
        }

        internal override void Goto(float position, int loop)
        {
            float t = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
            float e = Eased(t);
            float f = loopType == LoopType.Incremental ? loop + e : e;
            var v = new float[_from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = _from[i] + _change[i] * f;
            _set(v);
        }
    }

    /// <summary>Runs its tweens and callbacks one after another.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item { public float start; public Tween tween; public TweenCallback callback; public bool touched; }

        private readonly List<Item> _items = new List<Item>();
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

        public Sequence Append(Tween t) { return Add(duration, t, null); }
        public Sequence AppendCallback(TweenCallback callback) { return Add(duration, null, callback); }

        internal override void Goto(float position, int loop)
        {
            if (loop != _loop)
            {
                if (_loop >= 0) Drive(duration); // finish the loop left behind
                for (int i = _items.Count - 1; i >= 0 && _loop >= 0; i--)
                {
                    var it = _items[i];
                    if (it.touched && it.tween != null) { it.tween.Goto(0f, 0); it.tween.Rewind(); }
                    it.touched = false;
                }
                _loop = loop;
            }
            Drive(duration > 0f ? Eased(Mathf.Clamp01(position / duration)) * duration : 0f);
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
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>loops = -1 repeats forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }

        /// <summary>true: the tween runs on unscaled time (keeps going while timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return DOTween.Add(new Tweener(target, duration, () => new[] { get() }, v => set(v[0]), new[] { end }));
        }

        private static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return DOTween.Add(new Tweener(target, duration, () => { var v = get(); return new[] { v.x, v.y, v.z }; },
                v => set(new Vector3(v[0], v[1], v[2])), new[] { end.x, end.y, end.z }));
        }

        private static Vector3 SetX(Vector3 p, float x) { p.x = x; return p; }
        private static Vector3 SetY(Vector3 p, float y) { p.y = y; return p; }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => To(g, duration, () => g.alpha, v => g.alpha = v, endValue);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue));

        // Each axis shortcut sets only its own axis, so a DOMoveX and a DOMoveY can run together.
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.position.x, v => t.position = SetX(t.position, v), endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => To(t, duration, () => t.position.y, v => t.position = SetY(t.position, v), endValue);

        // Rotations animate the Euler angles; with Incremental loops the rotation keeps adding up.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
            => To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, endValue);
    }
}
