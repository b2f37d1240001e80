// Stand-in for the Unity engine (UnityEngine): screen, orthographic camera, scripted key input,
// device info, empty Resources, sprites and renderers, canvas groups, inspector attributes and
// coroutine yield instructions. Headless: there is no art and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static float dpi { get; set; } = 326f;
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }

    public enum Space { World, Self }

    public class Camera : Behaviour
    {
        private float? _aspect;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }
        public Color backgroundColor { get; set; } = Color.black;
        public float depth { get; set; }
        public void ResetAspect() { _aspect = null; }

        /// <summary>The enabled Camera on the first active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.AllObjects(false))
                {
                    var cam = go.CompareTag("MainCamera") ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect + c.x, (v.y - 0.5f) * 2f * orthographicSize + c.y, v.z + c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>
    /// Keys are pressed by the host with PressKey: the key then reads as down, held and released
    /// during the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _thisFrame = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key) { _pressed.Add(key); }
        public static bool GetKey(KeyCode key) { return _thisFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _thisFrame.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _thisFrame.Contains(key); }
        public static bool anyKey { get { return _thisFrame.Count > 0; } }
        public static bool anyKeyDown { get { return _thisFrame.Count > 0; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        internal static void BeginFrame() { _thisFrame.UnionWith(_pressed); _pressed.Clear(); }
        internal static void EndFrame() { _thisFrame.Clear(); }
        internal static void Clear() { _pressed.Clear(); _thisFrame.Clear(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device"; } }
        public static string deviceModel { get { return "Headless"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    /// <summary>There is no art: every load returns null.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object Load(string path) { return null; }
        public static Object Load(string path, Type systemTypeInstance) { return null; }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>Placeholder art: only a name.</summary>
    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Hidden from the inspector; auto-wiring leaves such fields alone.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute() : this(8f) { }
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class YieldInstruction { }

    /// <summary>Waits this many seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits this many seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Yielding one of these waits, a frame at a time, while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting { get { return _predicate(); } }
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }
}
