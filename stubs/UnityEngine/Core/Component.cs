// A plain stand-in for Unity's Component, Behaviour and MonoBehaviour (not Unity's code): messages are found by
// name through reflection, as Unity does (private or not, inherited too), and coroutines run in the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }

        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        private bool _mEnabled = true;

        public bool enabled
        {
            get { return _mEnabled; }
            set
            {
                if (_mEnabled == value) return;
                _mEnabled = value;
                if (this is MonoBehaviour mb) mb.OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return _mEnabled && (object)_gameObject != null && _gameObject.activeInHierarchy; } }
    }

    /// <summary>
    /// The base of the game's scripts. Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable,
    /// OnDestroy, OnApplicationQuit... are called by name when present.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;
        [NonSerialized] internal bool _enableSent;
        [NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        private static readonly Dictionary<(Type, string, int), MethodInfo> _mMessages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The message method of that name (most derived, any visibility) taking argc arguments or none.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (_mMessages.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc || n == 0 && found == null) found = m;
                    if (n == argc) break;
                }
                if (found != null) break;
            }
            _mMessages[key] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an exception is printed, as Unity's console does, and the loop goes on.</summary>
        internal bool Send(string message, params object[] args)
        {
            MethodInfo m = FindMessage(GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator routine && !_destroyed) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Host.PrintException(e.InnerException ?? e);
            }
            return true;
        }

        internal void AwakeAndEnable()
        {
            if (!_awoken)
            {
                _awoken = true;
                Send("Awake");
            }
            if (!_destroyed && enabled && !_enableSent && _gameObject.activeInHierarchy)
            {
                _enableSent = true;
                Send("OnEnable");
            }
        }

        internal void DisableForInactive()
        {
            StopAllCoroutines();
            if (_enableSent)
            {
                _enableSent = false;
                Send("OnDisable");
            }
        }

        internal void OnEnabledChanged()
        {
            if (!_awoken || !_gameObject.activeInHierarchy) return;
            if (enabled && !_enableSent) { _enableSent = true; Send("OnEnable"); }
            else if (!enabled && _enableSent) { _enableSent = false; Send("OnDisable"); }
        }

        internal void BeforeDestroy()
        {
            if (_destroyed) return;
            StopAllCoroutines();
            if (_enableSent) { _enableSent = false; Send("OnDisable"); }
            if (_awoken) Send("OnDestroy");
        }

        // ---------------------------------------------------------------- coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var co = new Coroutine(this, routine);
            _coroutines.Add(co);
            Host.StartCoroutineNow(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in _coroutines) co.finished = true;
            _coroutines.Clear();
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal int resumeFrame;
        internal bool endOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>Base of the things a coroutine can yield.</summary>
    public class YieldInstruction { }

    /// <summary>Resumes the coroutine at the end of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
