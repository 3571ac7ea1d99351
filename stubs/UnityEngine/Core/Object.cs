// A plain stand-in for Unity's UnityEngine.Object (not Unity's code): names, Instantiate (deep copy of the
// hierarchy with references inside it remapped), deferred Destroy, and Unity's "fake null" for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private static int _mNextId = 1;
        private readonly int _mInstanceId = _mNextId++;
        private string _mName = "";
        [NonSerialized] internal bool _destroyed;

        public virtual string name { get { return _mName; } set { _mName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return _mInstanceId; }

        // ---------------------------------------------------------------- Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>A copy of a GameObject (or of a component's GameObject) under parent, keeping its local place.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here. Any other Object, such as a
            // ScriptableObject, fails this cast with InvalidCastException, while Unity's
            // Instantiate copies it.
            GameObject srcGo = original as GameObject ?? ((Component)(object)original).gameObject;

            var map = new Dictionary<object, object>();
            GameObject copyGo = CloneNode(srcGo, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component src && !(src is Transform))
                    Serialization.CopyFields(src, pair.Value, map);
            }
            copyGo.name = srcGo.name + "(Clone)";

            if ((object)parent != null) copyGo.transform.AttachTo(parent);

            bool intoScene = (object)parent == null || parent.gameObject._inScene;
            if (intoScene) GameObject.EnterScene(copyGo, (object)parent == null);

            return (T)map[original];
        }

        private static GameObject CloneNode(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.layer = src.layer;
            go._activeSelf = src._activeSelf;
            map[src] = go;
            go.transform.CopyLocalFrom(src.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._gameObject = go;
                go._components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform._children)
            {
                if (child._destroyed) continue;
                GameObject cc = CloneNode(child.gameObject, map);
                cc.transform.AttachTo(go.transform);
            }
            return go;
        }

        // ---------------------------------------------------------------- Destroy

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Host.ScheduleDestroy(obj, t);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            // In this stub, destroying a Transform removes its whole GameObject. Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (obj is GameObject go) GameObject.DestroyGameObject(go);
            else if (obj is Transform tr) GameObject.DestroyGameObject(tr.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) mb.BeforeDestroy();
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else obj._destroyed = true;
        }

        // ---------------------------------------------------------------- Find

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Host.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go._components)
                    if (c is T tc && !(c is Behaviour b && !b.enabled)) list.Add(tc);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// Copies serialized field values the way Unity's Instantiate does: public or [SerializeField] fields of the
    /// game's scripts, every field of the engine stand-in's own components; references to objects inside the
    /// copied hierarchy are remapped to the copies.
    /// </summary>
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> _mFields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns.StartsWith("DG.");
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (_mFields)
            {
                if (_mFields.TryGetValue(type, out FieldInfo[] found)) return found;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !IsEngineType(t)) continue;
                        if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                        bool engine = IsEngineType(t);
                        if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!engine && !Serializable(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                found = list.ToArray();
                _mFields[type] = found;
                return found;
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (IsEngineType(t) && t.IsValueType) return true;
            return IsSerializableType(t);
        }

        private static bool IsSerializableType(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (v == null && f.FieldType == typeof(string)) v = ""; // Unity serializes a null string as ""
                if (!TryCopyValue(v, f.FieldType, map, out object copy)) continue;
                f.SetValue(dst, copy);
            }
        }

        private static bool TryCopyValue(object v, Type declared, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            // A null field stays null in the copy here. Unity's serializer puts an empty array or
            // list, or a new instance of a [Serializable] class, in its place.
            if (v == null) return true;
            // The copy below is built from the value's runtime type, so a derived instance stays
            // derived. Unity's plain serialization rebuilds such a field as its declared type.
            Type t = v.GetType();
            if (v is Object o)
            {
                copy = map.TryGetValue(o, out object m) ? m : o;
                return true;
            }
            if (t.IsPrimitive || t.IsEnum || v is string) return true;
            if (v is Delegate) return false;
            if (v is Array arr)
            {
                Type et = t.GetElementType();
                Array na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (TryCopyValue(arr.GetValue(i), et, map, out object e)) na.SetValue(e, i);
                copy = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(et)) return false;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                    if (TryCopyValue(e, et, map, out object ce)) nl.Add(ce);
                copy = nl;
                return true;
            }
            if (t.IsValueType && (IsEngineType(t) || t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum)))
                return true;
            if (!(IsSerializableType(t) || IsEngineType(t))) return false;
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null && !t.IsValueType) return false;
            object n = ctor != null ? ctor.Invoke(null) : Activator.CreateInstance(t);
            CopyFields(v, n, map);
            copy = n;
            return true;
        }
    }
}
