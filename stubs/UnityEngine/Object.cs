// Stand-in for the game engine's base Object: name, destroyed-equals-null comparison, Destroy,
// DontDestroyOnLoad, FindObjectOfType and Instantiate (hierarchy copy with reference remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks an engine field that Instantiate must not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    public class Object
    {
        [NoCopy] internal bool destroyed;
        [NoCopy] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value ?? ""; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !Alive(this));
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Destroys the object at the end of the frame (or after <paramref name="t"/> seconds).</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.comps)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var shallow = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, shallow, new Dictionary<Object, Object>());
                shallow.name = original.name + "(Clone)";
                return shallow;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcRoot, null, map);
            root.name = srcRoot.name + "(Clone)";
            root.transform.localPosition = srcRoot.transform.position;
            root.transform.rotation = srcRoot.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            Engine.Refresh(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.comps.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> CopyableFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            Assembly engine = typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NoCopyAttribute)) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    // Game types copy what the engine would serialise: public fields and [SerializeField] ones.
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (f.Name.Contains("k__BackingField") && t.Assembly != engine) continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in CopyableFields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var m) ? m : o;
                case Array arr when typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()):
                    var na = (Array)arr.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                    return na;
                case IList list when value.GetType().IsGenericType
                        && value.GetType().GetGenericTypeDefinition() == typeof(List<>)
                        && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) nl.Add(Remap(item, map));
                    return nl;
                // Values that are neither Objects nor arrays or List<T> of Objects are handed over
                // as the same reference, so a clone shares arrays of numbers, other lists and
                // plain class instances with its original, whereas Unity's serialised copy gives
                // the clone its own copies of them.
                default:
                    return value;
            }
        }
    }
}
