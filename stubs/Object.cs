// Stand-in for UnityEngine.Object: Unity's null for destroyed objects, Instantiate (a deep clone of
// the serialized state, references inside the cloned hierarchy remapped), Destroy at the end of the
// frame, DestroyImmediate and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        string mName;
        public virtual string name { get { return mName; } set { mName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.mDestroyed, bn = ReferenceEquals(b, null) || b.mDestroyed;
            if (an || bn) { return an && bn; }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        /// <summary>
        /// Compares references only, so a destroyed object does not equal null here, unlike Unity's
        /// Equals, which treats a destroyed object as null just as the == operator does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, unlike Unity, whose ToString adds the object's type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (obj != null) { Engine.QueueDestroy(obj); } }
        public static void DestroyImmediate(Object obj) { if (obj != null) { Engine.DestroyNow(obj); } }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) { go.mKeepOnLoad = true; }
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component, such as a ScriptableObject,
            // comes back as the very same object here, unlike Unity, which returns a new copy of
            // it.
            if (src == null) { return original; }
            var map = new Dictionary<object, object>();
            var pending = new List<GameObject>();
            GameObject copy = CloneTree(src, null, map, pending);
            copy.name = src.name + "(Clone)";
            if (position.HasValue) { copy.transform.position = position.Value; }
            if (rotation.HasValue) { copy.transform.rotation = rotation.Value; }
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) { CopyFields(pair.Key, pair.Value, map); }
            }
            foreach (GameObject go in pending) { Engine.Register(go); }
            foreach (GameObject go in pending) { Engine.Activate(go); }
            if (original is Component) { return (Object)map[original]; }
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> pending)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.mActive = src.mActive;
            Transform t = go.transform;
            map[src.transform] = t;
            t.mLocalPosition = src.transform.mLocalPosition;
            t.mLocalRotation = src.transform.mLocalRotation;
            t.localScale = src.transform.localScale;
            if (parent != null) { t.SetParentRaw(parent); }
            foreach (Component c in src.mComponents)
            {
                if (c is Transform) { continue; }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.mGameObject = go;
                if (c is Behaviour) { ((Behaviour)nc).mEnabled = ((Behaviour)c).mEnabled; }
                go.mComponents.Add(nc);
                map[c] = nc;
            }
            pending.Add(go);
            foreach (Transform child in src.transform.mChildren.ToArray()) { CloneTree(child.gameObject, t, map, pending); }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) { return false; }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) { yield return f; }
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) { f.SetValue(to, CopyValue(f.GetValue(from), map)); }
        }

        /// <summary>Unity's serialization: objects remapped into the clone, serializable classes, arrays and lists by value.</summary>
        internal static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a serializable class type stays null in the clone, unlike Unity's
            // serializer, which fills such a field with a new instance.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) { return v; }
            if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
            Type t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { na.SetValue(CopyValue(a.GetValue(i), map), i); }
                return na;
            }
            if (v is IList && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) { nl.Add(CopyValue(o, map)); }
                return nl;
            }
            if (t.IsValueType) { return v; }
            if (t.IsSerializable)
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tip) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
