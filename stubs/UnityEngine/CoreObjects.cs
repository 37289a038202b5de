// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour) and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;

        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] int m_id = ++s_nextId;
        string m_name = "";

        public string name
        {
            get { var c = this as Component; return c != null ? (c.m_gameObject != null ? c.m_gameObject.name : "") : m_name; }
            set { var c = this as Component; if (c != null) { if (c.m_gameObject != null) c.m_gameObject.name = value; } else m_name = value; }
        }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var all = FindObjectsOfType(typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
                foreach (var c in go.m_components)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            // typed array so that "as T[]" works on the result
            var arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return arr as Object[] ?? list.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public Component() { }

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        /// <summary>Called once a frame on every enabled component of an active object in a scene.</summary>
        internal virtual void EngineUpdate() { }
        internal virtual bool IsEnabledForEngine { get { return true; } }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; Engine.Refresh(m_gameObject); }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
        internal override bool IsEnabledForEngine { get { return m_enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_enabledCalled, m_started;
        [NonSerialized] internal List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_components = new List<Component>();
        [NonSerialized] internal SceneData m_scene;
        bool m_activeSelf = true;
        string m_tag = "Untagged";
        /// <summary>
        /// Any number is kept as the layer here, whereas Unity accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Engine.Register(this);
            AttachComponent(rect ? new RectTransform() : new Transform());
            if (components != null)
                foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        // used by Instantiate: no transform made here
        internal GameObject(bool bare) { }

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// The setter takes any string here, whereas Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool CompareTag(string tag) { return m_tag == tag; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_required) == null) AddComponent(req.m_required);
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (c is T t && !c.m_destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(transform, includeInactive, list, true);
            return list.ToArray();
        }
        // The search starts at this object whatever its parents' state; below it, objects switched
        // off themselves are skipped unless includeInactive.
        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list, bool isStart = false)
        {
            if (!includeInactive && !isStart && !t.m_gameObject.activeSelf) return;
            foreach (var c in t.m_gameObject.m_components) if (c is T x && !c.m_destroyed) list.Add(x);
            foreach (var child in t.m_children) CollectInChildren(child, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            var all = GetComponentsInParent<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.m_parent)
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                    foreach (var c in t.m_gameObject.m_components) if (c is T x && !c.m_destroyed) list.Add(x);
            return list.ToArray();
        }

        /// <summary>An active object by name, or by path "a/b/c" from a root.</summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
                var path = name.TrimStart('/');
                if (go.transform.m_parent != null && name.StartsWith("/")) continue;
                var first = path.Split('/')[0];
                if (go.name != first) continue;
                var t = go.transform.Find(path.Substring(first.Length).TrimStart('/'));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_required;
        public RequireComponent(Type requiredComponent) { m_required = requiredComponent; }
    }
}
