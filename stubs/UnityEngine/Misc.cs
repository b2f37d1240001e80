// Stand-in for the Unity engine (UnityEngine): screen, orthographic camera, scripted key input,
// device info, empty Resources, sprites and renderers, canvas groups and inspector attributes.
// Headless: there is no art and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 640;
        public static int height { get; } = 1136;
        /// <summary>This screen has no notch: the safe area is all of it.</summary>
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    public enum Space { World }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; } = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The enabled Camera on the first active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return GameObject.AllObjects(false).Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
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

    public enum KeyCode { Escape = 27 }

    /// <summary>
    /// Keys are pressed by the host with PressKey: the key then reads as released during the next
    /// frame only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _thisFrame = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key) { _pressed.Add(key); }
        public static bool GetKeyUp(KeyCode key) { return _thisFrame.Contains(key); }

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
        public static void UnloadAsset(Object assetToUnload) { }
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Placeholder art: only a name.</summary>
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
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
}
