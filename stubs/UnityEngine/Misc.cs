// Stand-in for the Unity engine (UnityEngine): screen, orthographic camera, scripted key input,
// device info, empty Resources, sprites and renderers, canvas groups, inspector attributes and
// coroutine yield instructions. Headless: there is no art and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public enum Space { World, Self }

    public class Camera : Behaviour
    {
        private float? _aspect;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }

        /// <summary>The enabled Camera on the first active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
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
        public static bool anyKeyDown { get { return _thisFrame.Count > 0; } }

        internal static void BeginFrame() { _thisFrame.UnionWith(_pressed); _pressed.Clear(); }
        internal static void EndFrame() { _thisFrame.Clear(); }
        internal static void Clear() { _pressed.Clear(); _thisFrame.Clear(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "headless-device"; } }
    }

    /// <summary>There is no art: every load returns null.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object Load(string path) { return null; }
        public static void UnloadAsset(Object assetToUnload) { }
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Placeholder art: only a name.</summary>
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Hidden from the inspector; auto-wiring leaves such fields alone.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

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

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done, realtime;
    }
}
