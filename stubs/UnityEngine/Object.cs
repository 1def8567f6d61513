// Stand-in for UnityEngine (Unity engine): Object with Unity-null semantics, Destroy (deferred to frame end),
// Instantiate (deep copy of a GameObject hierarchy, field copy by reflection) and DontDestroyOnLoad. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object exposes GetInstanceID(), but this stub keeps its id private, so it is only
    /// visible through GetHashCode.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId;
        private int instanceId = ++nextInstanceId;
        private string objectName = "";
        internal bool destroyed;
        internal bool destroyPending;

        public string name
        {
            // A destroyed object still returns its stored name here, whereas Unity throws
            // MissingReferenceException when name is read on a destroyed object.
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName() { return objectName; }
        internal virtual void SetObjectName(string value) { objectName = value; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            var o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Only the one-argument form exists: Unity also has Destroy(obj, t) with a delay in
        /// seconds, and DestroyImmediate, neither of which this stub offers.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        /// <summary>Components (or GameObjects) of that type on active scene objects, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Engine.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var all = FindObjectsOfType(typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }

        /// <summary>
        /// Unity also has overloads taking a position and rotation or a parent, which this stub
        /// lacks.
        /// </summary>
        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

        /// <summary>Copy of a non-GameObject object (assets): fields copied, new identity.</summary>
        internal virtual Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextInstanceId;
            copy.destroyed = false;
            copy.destroyPending = false;
            return copy;
        }

        /// <summary>Called on a copy after its fields were copied, so it can duplicate its own collections.</summary>
        internal virtual void OnCloned() { }

        internal virtual void DestroyInternal() { destroyed = true; }
    }

    /// <summary>Deep copy used by Object.Instantiate.</summary>
    internal static class Cloner
    {
        private static readonly HashSet<Type> StopTypes = new HashSet<Type>
        { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        private static readonly Dictionary<Type, List<FieldInfo>> FieldCache = new Dictionary<Type, List<FieldInfo>>();

        public static Object Clone(Object original)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            var go = original as GameObject;
            if (comp == null && go == null)
            {
                var copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                copy.OnCloned();
                return copy;
            }
            if (go == null) go = comp.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyHierarchy(go, null, map);
            root.name = go.name + "(Clone)";
            root.transform.SetWorld(go.transform.position, go.transform.rotation);
            foreach (var pair in map)
            {
                var src = pair.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            foreach (var pair in map)
            {
                var c = pair.Value as Component;
                if (c != null) c.OnCloned();
            }
            Engine.AwakeHierarchy(root);
            return comp != null ? map[comp] : root;
        }

        private static GameObject CopyHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name);
            copy.activeSelfField = src.activeSelfField;
            copy.tag = src.tag;
            copy.layer = src.layer;
            map[src] = copy;
            map[src.transform] = copy.transform;
            if (parent != null) copy.transform.AttachLocal(parent);
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localRotation = src.transform.localRotation;
            copy.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = copy.AddComponentNoAwake(c.GetType());
            }
            foreach (var child in src.transform.children.ToArray())
            {
                if (!child.destroyed) CopyHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static List<FieldInfo> FieldsOf(Type type)
        {
            List<FieldInfo> list;
            if (FieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && !StopTypes.Contains(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, which copies only serialized fields (public or marked
                    // SerializeField) on Instantiate, this copies every instance field, private
                    // ones included, skipping only NonSerialized and delegate fields.
                    if (f.IsNotSerialized) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            FieldCache[type] = list;
            return list;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var b = src as Behaviour;
            if (b != null) ((Behaviour)dst).enabledField = b.enabledField;
            foreach (var f in FieldsOf(src.GetType()))
            {
                f.SetValue(dst, Remap(f.GetValue(src), map));
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            var o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            var arr = value as Array;
            if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()) && arr.Rank == 1)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            // Arrays and lists whose elements are not Objects, and any other reference value, end
            // up shared between the original and the clone, while Unity's serializer gives the
            // clone its own copies of serialized arrays, lists and Serializable classes.
            return value;
        }
    }
}
