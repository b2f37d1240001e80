// Stand-in for the Unity engine (UnityEngine): headless game objects, components and transforms,
// the scene registry, lifecycle messages, inspector auto-wiring, Instantiate/Destroy and Invoke.
// Nothing is drawn; EngineLoop drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _destroyed, _dying;

        public virtual string name { get { return _name; } set { _name = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o._destroyed; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, default); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, default); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, position, rotation);
        }

        /// <summary>Happens at the end of the current frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f) { EngineLoop.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }

        /// <summary>The first of the game objects and components of the active objects of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.AllObjects(false).SelectMany(go => go._components.Where(c => !c._destroyed).Cast<Object>().Prepend(go)).OfType<T>().FirstOrDefault();
        }

        internal virtual void DestroyNow() { _destroyed = true; }
        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o._destroyed = o._dying = false; return o; }
        internal static bool IsEngineType(Type t) { return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine.")); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly RectTransform _transform;
        internal bool _activeSelf = true, _activeInHierarchy;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas a new GameObject in Unity
            // gets a plain Transform and only UI objects carry a RectTransform.
            _transform = new RectTransform();
            Attach(_transform);
            if (register) { EngineLoop.Roots.Add(this); _activeInHierarchy = true; }
        }

        public string tag { get; set; } = "Untagged";
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeInHierarchy; } }

        public void SetActive(bool value) { if (!_destroyed && _activeSelf != value) { _activeSelf = value; RefreshActive(); } }

        /// <summary>Recomputes activeInHierarchy, sending Awake/OnEnable/OnDisable, parents first.</summary>
        internal void RefreshActive()
        {
            if (_destroyed) return;
            var p = _transform._parent;
            bool now = _activeSelf && (p is null || p._gameObject._activeInHierarchy);
            if (now == _activeInHierarchy) return;
            _activeInHierarchy = now;
            foreach (var c in _components.ToArray()) c.UpdateState();
            foreach (var ch in _transform._children.ToArray()) ch._gameObject.RefreshActive();
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), null, 0); }

        internal Component AddComponent(Type type, List<Type> chain, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // Unity's AddComponent leaves the public GameObject and Component fields of a new
            // component null, but this stub fills them before Awake is sent.
            AutoWiring.Wire(c, chain ?? new List<Type>(), depth);
            c.UpdateState();
            return c;
        }

        public T GetComponent<T>() { return _components.Where(c => !c._destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Walk(includeInactive).SelectMany(go => go._components.Where(c => !c._destroyed).OfType<T>()).ToArray(); }

        /// <summary>This object and its descendants, parents first; inactive branches only on request.</summary>
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !_activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in _transform._children.ToArray())
                foreach (var go in ch._gameObject.Walk(includeInactive)) yield return go;
        }

        internal static IEnumerable<GameObject> AllObjects(bool includeInactive) { return EngineLoop.Roots.ToArray().SelectMany(r => r.Walk(includeInactive)); }

        public static GameObject FindGameObjectWithTag(string tag) { return AllObjects(false).FirstOrDefault(g => g.tag == tag); }

        internal override void DestroyNow()
        {
            if (_destroyed || _dying) return;
            _dying = true;
            var all = Walk(true).ToList();
            foreach (var go in all)
                foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray())
                    if (mb._live && !mb._destroyed) { mb._live = false; mb.Send(Msg.OnDisable); }
            foreach (var go in all)
                foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray())
                    if (mb._awoken && !mb._destroyed && !mb._dying) { mb._dying = true; mb.Send(Msg.OnDestroy); }
            _transform.Unlink();
            foreach (var go in Walk(true).ToList()) go.MarkDestroyed();
        }

        internal void MarkDestroyed() { _destroyed = true; _activeInHierarchy = false; foreach (var c in _components) c._destroyed = true; }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken, _live, _started, _startQueued;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject?._transform; } }
        public override string name { get { return _gameObject?.name; } set { if (!(_gameObject is null)) _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t._parent)
            {
                if (!t._gameObject._activeInHierarchy) continue;
                var c = t._gameObject.GetComponent<T>();
                if (!(c is null)) return c;
            }
            return default;
        }

        internal virtual void UpdateState() { }

        internal override void DestroyNow()
        {
            if (_destroyed || _dying) return;
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
            _dying = true;
            if (this is MonoBehaviour mb)
            {
                if (_live) { _live = false; mb.Send(Msg.OnDisable); }
                if (_awoken) mb.Send(Msg.OnDestroy);
            }
            _destroyed = true;
            _gameObject._components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>Toggling sends OnEnable/OnDisable when the object is active in the hierarchy.</summary>
        public bool enabled { get { return _enabled; } set { if (_enabled != value) { _enabled = value; UpdateState(); } } }

        public bool isActiveAndEnabled { get { return _enabled && !_destroyed && !(_gameObject is null) && _gameObject._activeInHierarchy; } }
    }

    internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<(Type, string), MethodInfo> _named = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A parameterless method declared in the type or a base below MonoBehaviour, any access.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_named.TryGetValue((type, name), out var m)) return m;
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, f, null, Type.EmptyTypes, null);
            return _named[(type, name)] = m;
        }

        internal void Send(Msg msg)
        {
            var type = GetType();
            if (!_messages.TryGetValue(type, out var ms))
                _messages[type] = ms = Enum.GetNames(typeof(Msg)).Select(n => FindMethod(type, n)).ToArray();
            Call(ms[(int)msg]);
        }

        internal void Call(MethodInfo m)
        {
            if (m == null) return;
            // A message method that returns IEnumerator, such as a coroutine Start, only creates
            // its iterator here, so none of its body runs; Unity starts such a method as a
            // coroutine.
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); }
        }

        internal override void UpdateState()
        {
            if (_destroyed || _dying || _gameObject is null) return;
            bool active = _gameObject._activeInHierarchy;
            if (active && !_awoken)
            {
                _awoken = true;
                Send(Msg.Awake);
                if (_destroyed || _dying) return;
                active = _gameObject._activeInHierarchy;
            }
            bool want = active && _enabled;
            if (want == _live) return;
            _live = want;
            Send(want ? Msg.OnEnable : Msg.OnDisable);
            if (want && !_started && !_startQueued) { _startQueued = true; EngineLoop.PendingStarts.Add(this); }
        }

        /// <summary>Calls the named method after time seconds of scaled time, unless this is destroyed.</summary>
        public void Invoke(string methodName, float time)
        {
            var m = FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            EngineLoop.Invokes.Add(new EngineLoop.InvokeEntry { target = this, method = m, due = EngineLoop.Now + time });
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition, _euler, _localScale = Vector3.one;

        public Transform parent { get { return _parent; } }
        public int childCount { get { return _children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves the object between the scene's roots and its new parent, then re-evaluates activation.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent is object && parent._destroyed) parent = null;
            if (ReferenceEquals(parent, _parent)) return;
            for (var t = parent; !(t is null); t = t._parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make '" + name + "' a child of itself."); return; }
            Vector3 world = position;
            Unlink();
            Link(parent);
            if (worldPositionStays) position = world;
            _gameObject.RefreshActive();
        }

        internal void Unlink() { if (_parent is null) EngineLoop.Roots.Remove(_gameObject); else _parent._children.Remove(this); _parent = null; }
        internal void Link(Transform p) { _parent = p; if (p is null) EngineLoop.Roots.Add(_gameObject); else p._children.Add(this); }

        public void SetAsLastSibling()
        {
            var siblings = _parent is null ? (IList)EngineLoop.Roots : _parent._children;
            object self = _parent is null ? (object)_gameObject : this;
            siblings.Remove(self);
            siblings.Add(self);
        }

        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        /// <summary>Parent's world position plus the local position; rotation and scale are not composed.</summary>
        public Vector3 position
        {
            get { return _parent is null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Quaternion rotation { set { _euler = value.eulerAngles; } }

        public Vector3 localEulerAngles
        {
            get { return _euler; }
            set
            {
                _euler = new Vector3(Quaternion.Norm(value.x), Quaternion.Norm(value.y), Quaternion.Norm(value.z));
            }
        }

        /// <summary>
        /// eulerAngles is the same as localEulerAngles in this stub, while in Unity it is the world
        /// rotation, which includes the parents' rotations.
        /// </summary>
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
        public void Translate(Vector3 translation, Space relativeTo) { position += translation; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
    }

    /// <summary>
    /// Stands for the scene Unity would load: fills the null public GameObject/Component fields of a
    /// new component with the component's own matching component or a new child object.
    /// </summary>
    internal static class AutoWiring
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        private static FieldInfo[] Fields(Type type)
        {
            if (_fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !Object.IsEngineType(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    bool wirable = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract);
                    if (wirable && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.Name.EndsWith("Prefab")
                        && !f.IsDefined(typeof(HideInInspector), true))
                        list.Add(f);
                }
            return _fields[type] = list.ToArray();
        }

        internal static void Wire(Component c, List<Type> chain, int depth)
        {
            if (depth >= 8) return;
            chain.Add(c.GetType());
            try
            {
                foreach (var f in Fields(c.GetType()))
                {
                    var ft = f.FieldType;
                    if (!(f.GetValue(c) is null) || chain.Any(t => ft.IsAssignableFrom(t) || t.IsAssignableFrom(ft))) continue;
                    bool isTransform = typeof(Transform).IsAssignableFrom(ft);
                    if (ft != typeof(GameObject) && !isTransform)
                    {
                        var own = c._gameObject._components.FirstOrDefault(o => o != c && !o._destroyed && ft.IsInstanceOfType(o));
                        if (!(own is null)) { f.SetValue(c, own); continue; }
                    }
                    var child = new GameObject(f.Name);
                    child._transform.SetParent(c._gameObject._transform, false);
                    f.SetValue(c, ft == typeof(GameObject) ? child : isTransform ? child._transform : (object)child.AddComponent(ft, chain, depth + 1));
                }
            }
            finally { chain.RemoveAt(chain.Count - 1); }
        }
    }

    /// <summary>Instantiate: copies a game object's subtree, remapping references inside it.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?._gameObject;
            if (source is null) { var o = original.ShallowCopy(); o.name = original.name + " (Clone)"; return o; }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(source, map);
            root.name = source.name + " (Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            if (parent is object && parent._destroyed) parent = null;
            root._transform.Link(parent);
            if (position.HasValue) { root._transform.position = position.Value; root._transform.rotation = rotation; }
            root.RefreshActive();
            return map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { _activeSelf = src._activeSelf, tag = src.tag };
            map[src] = go;
            map[src._transform] = go._transform;
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var ch in src._transform._children)
            {
                if (ch._gameObject._destroyed) continue;
                var cc = CopyTree(ch._gameObject, map);
                cc._transform._parent = go._transform;
                go._transform._children.Add(cc._transform);
            }
            return go;
        }

        private static readonly Dictionary<Type, FieldInfo[]> _copied = new Dictionary<Type, FieldInfo[]>();

        /// <summary>User types: public and [SerializeField] fields. Engine types: all their state fields.</summary>
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (!_copied.TryGetValue(src.GetType(), out var fields))
            {
                var list = new List<FieldInfo>();
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetFields(all).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (Object.IsEngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                _copied[src.GetType()] = fields = list.ToArray();
            }
            foreach (var f in fields) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var type = value?.GetType();
            if (value is Array arr && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var e in list) copy.Add(Remap(e, map));
                return copy;
            }
            // Values other than Objects and arrays or Lists of Objects are returned unchanged, so
            // an int array, a List of numbers or a plain serializable class instance ends up
            // shared by the original and the clone; Unity's Instantiate gives the clone its own
            // copies of such serialized values.
            return value;
        }
    }
}
