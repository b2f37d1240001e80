// Stand-in for the Unity engine's player loop (UnityEngine): the host steps frames by hand; each
// frame runs Start, FixedUpdate, Update, Invoke, DOTween, LateUpdate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class InvokeEntry { public MonoBehaviour target; public MethodInfo method; public double due; }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, double due)> _destroyQueue = new List<(Object, double)>();
        private static double _time, _unscaledTime, _fixedAccumulator;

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
                    mb.Send(Msg.Start);
                }
            }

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

            SendAll(Msg.Update);
            RunInvokes();
            DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
            SendAll(Msg.LateUpdate);
            RunDestroys();
            Behaviours.RemoveAll(b => b._destroyed);
            Input.EndFrame();
        }

        /// <summary>Steps frames of the given length until that much unscaled time has passed.</summary>
        public static void Run(float seconds, float step)
        {
            if (step <= 0f) throw new ArgumentOutOfRangeException(nameof(step));
            for (double left = seconds; left > step * 1e-3; left -= step) Step(step);
        }

        /// <summary>Empties the scene without callbacks, kills tweens and sets time back to zero.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.AllObjects(true).ToList()) go.MarkDestroyed();
            Roots.Clear(); Behaviours.Clear(); PendingStarts.Clear(); Invokes.Clear(); _destroyQueue.Clear();
            DG.Tweening.DOTween.Clear();
            Input.Clear();
            _time = _unscaledTime = _fixedAccumulator = 0;
            Time.timeScale = 1f;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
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
            var due = Invokes.Where(e => e.due <= _time).ToList();
            Invokes.RemoveAll(e => e.due <= _time);
            foreach (var e in due) if (e.target) e.target.Call(e.method);
        }
    }
}
