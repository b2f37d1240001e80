// Stand-in for the Unity engine's player loop (UnityEngine): the host steps frames by hand; each
// frame runs Start, FixedUpdate, Update, Invoke, coroutines, DOTween, LateUpdate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class InvokeEntry { public MonoBehaviour target; public MethodInfo method; public double due; public float repeat; public bool cancelled; }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double due)> _destroyQueue = new List<(Object, double)>();
        private static double _time, _unscaledTime, _fixedAccumulator;

        /// <summary>Fill null inspector fields of added components (see AutoWiring). Default true.</summary>
        public static bool AutoWire { get; set; } = true;

        /// <summary>Rethrow exceptions from game callbacks instead of logging them (for tests).</summary>
        public static bool ThrowOnError { get; set; }

        /// <summary>A snapshot of the scene's root game objects, in order.</summary>
        public static IReadOnlyList<GameObject> RootObjects { get { return Roots.ToArray(); } }

        internal static double Now { get { return _time; } }

        /// <summary>Runs one frame of dt seconds of unscaled time.</summary>
        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            _unscaledTime += dt;
            _time += Time.deltaTime;
            Time.unscaledTime = (float)_unscaledTime;
            Time.time = (float)_time;
            Time.frameCount++;
            Input.BeginFrame();

            for (int guard = 0; PendingStarts.Count > 0 && guard < 100; guard++)
            {
                var starts = PendingStarts.ToArray();
                PendingStarts.Clear();
                foreach (var mb in starts)
                {
                    mb._startQueued = false;
                    if (mb._destroyed || !mb._live || mb._started) continue;
                    mb._started = true;
                    if (mb.Send(Msg.Start) is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }

            if (Time.fixedDeltaTime > 0f)
            {
                float frameDelta = Time.deltaTime;
                _fixedAccumulator += frameDelta;
                Time.deltaTime = Time.fixedDeltaTime;
                for (int n = 0; _fixedAccumulator >= Time.fixedDeltaTime - 1e-7 && n < 10; n++)
                {
                    _fixedAccumulator -= Time.fixedDeltaTime;
                    SendAll(Msg.FixedUpdate);
                }
                if (_fixedAccumulator > Time.fixedDeltaTime) _fixedAccumulator = 0;
                Time.deltaTime = frameDelta;
            }

            SendAll(Msg.Update);
            RunInvokes();
            RunCoroutines();
            DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
            SendAll(Msg.LateUpdate);
            RunDestroys();
            Behaviours.RemoveAll(b => b._destroyed);
            Input.EndFrame();
        }

        /// <summary>Steps frames of the given length until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float step = 1f / 60f)
        {
            if (step <= 0f) throw new ArgumentOutOfRangeException(nameof(step));
            for (double left = seconds; left > step * 1e-3; left -= step) Step(step);
        }

        /// <summary>Empties the scene without callbacks, kills tweens and sets time back to zero.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.AllObjects(true).ToList()) go.MarkDestroyed();
            Roots.Clear(); Behaviours.Clear(); PendingStarts.Clear(); Invokes.Clear(); Coroutines.Clear(); _destroyQueue.Clear();
            DG.Tweening.DOTween.Clear();
            Input.Clear();
            _time = _unscaledTime = _fixedAccumulator = 0;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Application.isPlaying = true;
            PlayerPrefs.Reload();
        }

        /// <summary>Logs an exception from game code, or rethrows it when ThrowOnError is set.</summary>
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            if (ThrowOnError) ExceptionDispatchInfo.Capture(e).Throw();
            Debug.LogError(e);
        }

        /// <summary>
        /// The application goes to the background (true) or comes back: OnApplicationPause(bool)
        /// on every live behaviour.
        /// </summary>
        public static void Pause(bool pause) { SendAllNamed("OnApplicationPause", new object[] { pause }); }

        /// <summary>
        /// The application quits: OnApplicationQuit on every live behaviour, then the preferences are
        /// saved, as Unity does, and Application.isPlaying turns false.
        /// </summary>
        public static void Quit()
        {
            SendAllNamed("OnApplicationQuit", new object[0]);
            PlayerPrefs.Save();
            Application.isPlaying = false;
        }

        private static void SendAllNamed(string name, object[] args)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var mb in Behaviours.ToArray())
            {
                var m = mb._live && !mb._destroyed ? mb.GetType().GetMethod(name, f, null, args.Select(a => a.GetType()).ToArray(), null) : null;
                if (m == null) continue;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            }
        }

        private static void SendAll(Msg msg) { foreach (var mb in Behaviours.ToArray()) if (mb._live && mb._started && !mb._destroyed) mb.Send(msg); }

        internal static void QueueDestroy(Object obj, float t) { if (obj) _destroyQueue.Add((obj, t > 0f ? _time + t : double.NegativeInfinity)); }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = _destroyQueue.Where(d => d.due <= _time).ToList();
                if (due.Count == 0) return;
                _destroyQueue.RemoveAll(d => d.due <= _time);
                foreach (var d in due) if (d.obj) d.obj.DestroyNow();
            }
        }

        private static void RunInvokes()
        {
            foreach (var e in Invokes.ToArray())
            {
                if (e.cancelled || e.due > _time) continue;
                if (!e.target) { e.cancelled = true; continue; }
                if (e.repeat > 0f) e.due += e.repeat; else e.cancelled = true;
                e.target.Call(e.method);
            }
            Invokes.RemoveAll(e => e.cancelled);
        }

        private static void RunCoroutines()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner._gameObject._activeInHierarchy) { co.done = true; continue; }
                if (co.wait is Coroutine other ? other.done : Time.frameCount > co.frame && (co.realtime ? _unscaledTime : _time) >= co.until) Advance(co);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs a coroutine up to its next yield; nested enumerators run inside it.</summary>
        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { co.done = true; Report(e); return; }
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                co.realtime = y is WaitForSecondsRealtime;
                co.until = y is WaitForSeconds w ? _time + w.seconds : y is WaitForSecondsRealtime r ? _unscaledTime + r.waitTime : double.MinValue;
                return;
            }
        }
    }
}
