// A plain stand-in for Unity's GameObject (not Unity's code): active state, layer, components, and the
// "conjuring" GetComponent<T>() that adds a concrete T the object lacks (scenes are not written here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A node of the scene. One made with <c>new</c> is a root of the scene; one built by Resources.Load is a
    /// template outside the scene (it gets no messages) until it is instantiated.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _inScene;
        private readonly RectTransform _mTransform;

        public int layer;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            _mTransform = new RectTransform();
            _mTransform._gameObject = this;
            _components.Add(_mTransform);
            _inScene = inScene;
            if (inScene) Host.Roots.Add(_mTransform);
        }

        public Transform transform { get { return _mTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        /// <summary>Active itself and all its parents (templates outside the scene are never active in the hierarchy).</summary>
        public bool activeInHierarchy { get { return _inScene && ActiveChain; } }

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = _mTransform; (object)t != null; t = t._parent)
                    if (!t.gameObject._activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var before = ActiveStates(this);
            _activeSelf = value;
            ApplyActiveChanges(before);
        }

        // ---------------------------------------------------------------- components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return _mTransform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent: " + type.Name + " is not a concrete Component type");
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (_inScene && c is MonoBehaviour mb)
            {
                Host.Register(mb);
                if (activeInHierarchy) mb.AwakeAndEnable();
            }
            return c;
        }

        /// <summary>The component of type T the object holds, or null (GetComponent would conjure one).</summary>
        internal T GetExisting<T>() where T : Component { return (T)GetExisting(typeof(T)); }

        internal Component GetExisting(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        private static bool Conjurable(Type type)
        {
            return !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type);
        }

        /// <summary>The component of that type; a concrete Component type the object lacks is added (conjured).</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component c = GetExisting(type);
            if (c == null && Conjurable(type)) c = AddComponent(type);
            return c;
        }

        public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (GameObject go in Walk(this, includeInactive))
                foreach (Component c in go._components)
                    if (!c._destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Depth first, this object first; inactive objects (and their children) skipped unless asked.</summary>
        internal static IEnumerable<GameObject> Walk(GameObject root, bool includeInactive)
        {
            if (root._destroyed || !includeInactive && !root.ActiveChain) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                List<Transform> children = go._mTransform._children;
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    GameObject cg = children[i].gameObject;
                    if (!cg._destroyed && (includeInactive || cg._activeSelf)) stack.Push(cg);
                }
            }
        }

        /// <summary>Calls the named method on every behaviour of this object (Unity's SendMessage, no receiver required).</summary>
        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed)
                    if (value == null) mb.Send(methodName); else mb.Send(methodName, value);
        }

        /// <summary>The active object so named, or at that path from a root (names joined by '/'); null if absent.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                Transform t = Host.FindPath(name.TrimStart('/'));
                return (object)t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            foreach (GameObject go in Host.AllSceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        // ---------------------------------------------------------------- scene membership and active changes

        /// <summary>Puts a (copied) hierarchy into the scene: registers its behaviours, then Awake/OnEnable on the active ones.</summary>
        internal static void EnterScene(GameObject root, bool asRoot)
        {
            if (asRoot && !Host.Roots.Contains(root._mTransform)) Host.Roots.Add(root._mTransform);
            var all = Walk(root, true).ToList();
            foreach (GameObject go in all)
            {
                go._inScene = true;
                foreach (Component c in go._components)
                    if (c is MonoBehaviour mb) Host.Register(mb);
            }
            foreach (GameObject go in all)
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed) mb.AwakeAndEnable();
            }
        }

        internal static Dictionary<MonoBehaviour, bool> ActiveStates(GameObject root)
        {
            var d = new Dictionary<MonoBehaviour, bool>();
            foreach (GameObject go in Walk(root, true))
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go._components)
                    if (c is MonoBehaviour mb) d[mb] = active;
            }
            return d;
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to the behaviours whose object became active or inactive.</summary>
        internal static void ApplyActiveChanges(Dictionary<MonoBehaviour, bool> before)
        {
            foreach (var pair in before)
            {
                MonoBehaviour mb = pair.Key;
                if (mb._destroyed) continue;
                bool now = mb.gameObject.activeInHierarchy;
                if (now == pair.Value) continue;
                if (now) mb.AwakeAndEnable();
                else mb.DisableForInactive();
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed) return;
            var all = Walk(go, true).ToList();
            foreach (GameObject g in all)
                foreach (Component c in g._components.ToArray())
                    if (c is MonoBehaviour mb) mb.BeforeDestroy();
            go._mTransform.Detach();
            foreach (GameObject g in all)
            {
                g._destroyed = true;
                foreach (Component c in g._components) c._destroyed = true;
            }
        }
    }
}
