// Stands in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour); not rebuilt, a plain stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new List<Object>();
        internal bool destroyed;
        private string objectName = "";

        public Object() { live.Add(this); }

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Unity destroys at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Does nothing in this stub, while Unity keeps the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            // A Transform takes its whole GameObject tree down here, while Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (obj is GameObject go) go.DestroyTree(true);
            else if (obj is Transform t) t.gameObject.DestroyTree(true);
            else if (obj is Component c) c.gameObject.DestroyComponent(c);
            else obj.MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            live.Remove(this);
        }

        /// <summary>
        /// Only components on active GameObjects are searched, so asking for a GameObject gives
        /// null here, while Unity's FindObjectOfType also finds GameObjects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in live.ToArray())
                if (!o.destroyed && o is GameObject go && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is T t) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform as its first component in this stub, whereas
            // Unity gives a plain Transform unless the object is a UI element.
            var t = new RectTransform();
            t.go = this;
            components.Add(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Serializer.Fill(c);
            components.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Tree()) yield return g;
        }

        internal void DestroyTree(bool detach)
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.Deactivate(this);
            foreach (var g in Tree().ToList())
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Engine.Call(mb, "OnDestroy");
                    c.MarkDestroyed();
                }
                g.MarkDestroyed();
            }
            if (detach && transform.parent != null) transform.parent.children.Remove(transform);
        }

        internal void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Engine.StopCoroutines(mb);
                if (mb.enabledState) { mb.enabledState = false; Engine.Call(mb, "OnDisable"); }
                if (mb.awoken) Engine.Call(mb, "OnDestroy");
            }
            components.Remove(c);
            c.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && go.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;

        internal override void OnEnabledChanged()
        {
            if (!awoken) return;
            bool now = isActiveAndEnabled;
            if (now == enabledState) return;
            enabledState = now;
            Engine.Call(this, now ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Stop(routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.Fill(o);
            return o;
        }
    }

    // Fills serialized fields as Unity's serializer leaves them: no nulls.
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!fi.IsInitOnly && !fi.IsDefined(typeof(NonSerializedAttribute), false) && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)))
                        list.Add(fi);
            return cache[type] = list.ToArray();
        }

        internal static void Fill(object o) { Fill(o, 0); }

        static void Fill(object o, int depth)
        {
            if (depth > 7) return;
            foreach (var fi in SerializedFields(o.GetType()))
            {
                if (fi.GetValue(o) != null) continue;
                var ft = fi.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                else if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) v = Activator.CreateInstance(ft, true);
                else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                         && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.FullName.StartsWith("System.")
                         && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    v = Activator.CreateInstance(ft);
                    Fill(v, depth + 1);
                }
                if (v != null) fi.SetValue(o, v);
            }
        }
    }

    // Instantiate: copies a hierarchy and points references into the original at the copies.
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] AllFields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return cache[type] = list.ToArray();
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject g) return CloneTree(g, parent);
            // Only GameObjects and components are handled: anything else reaches the Component
            // cast, which throws for a ScriptableObject, while Unity's Instantiate also copies
            // ScriptableObjects.
            var c = (Component)original;
            CloneTree(c.gameObject, parent, out var map);
            return (Object)map[c];
        }

        static GameObject CloneTree(GameObject g, Transform parent) { return CloneTree(g, parent, out _); }

        static GameObject CloneTree(GameObject original, Transform parent, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyObjects(original, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
                else if (pair.Key is RectTransform rt)
                    ((RectTransform)pair.Value).CopyFrom(rt);
            if (parent != null)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            if (root.activeInHierarchy) Engine.HierarchyChanged(root, false);
            return root;
        }

        static GameObject CopyObjects(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name);
            copy.self = original.self;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in original.transform.children)
            {
                var cc = CopyObjects(child.gameObject, map);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every instance field from the type down to Object is copied or remapped, private
            // unserialized ones included, while Unity's Instantiate copies only serialized fields
            // and leaves the rest at their constructor values.
            foreach (var fi in AllFields(from.GetType()))
            {
                if (fi.DeclaringType == typeof(Component) || fi.DeclaringType == typeof(Object)) continue;
                if (fi.DeclaringType == typeof(MonoBehaviour) || fi.DeclaringType == typeof(Behaviour))
                {
                    if (fi.Name == "isEnabled") fi.SetValue(to, fi.GetValue(from));
                    continue;
                }
                var v = fi.GetValue(from);
                // Delegates and plain collections other than arrays and lists keep what the new instance's constructor gave.
                if (v is Delegate) continue;
                var r = Remap(v, map);
                if (r == v && v != null && !(v is string) && !v.GetType().IsValueType && fi.GetValue(to) != null) continue;
                fi.SetValue(to, r);
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            var type = v.GetType();
            if (type.IsPrimitive || v is string || type.IsEnum) return v;
            if (v is Array arr)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) nl.Add(Remap(item, map));
                return nl;
            }
            if (v is UnityEventBase ev) return ev.CloneFor(map);
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.")
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
