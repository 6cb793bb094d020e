// Stand-in for the Unity engine: GameObject (components, activation, tags and layers, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroyOnLoad;
        internal bool asset; // a prefab: kept out of the scene, like Unity's prefab assets
        Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform { go = this };
            components.Add(_transform);
            Engine.Register(this);
        }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; !(t is null); t = t.parentField)
                    if (!t.go.activeSelfField || t.go.asset) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (!was && now) ActivateTree();
            else if (was && !now) DeactivateTree();
        }

        // Awake (first time) and OnEnable, parent first, over the children that are active in hierarchy.
        internal void ActivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Engine.Send(mb, "Awake");
                }
                if (mb.enabledField && activeInHierarchy && !mb.destroyed) Engine.Send(mb, "OnEnable");
            }
            foreach (Transform child in _transform.children.ToArray())
                if (child.go.activeSelfField && activeInHierarchy) child.go.ActivateTree();
        }

        // OnDisable of enabled behaviours and the end of coroutines, over the children that were active.
        internal void DeactivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                mb.StopAll();
                if (mb.enabledField && mb.awoken) Engine.Send(mb, "OnDisable");
            }
            foreach (Transform child in _transform.children.ToArray())
                if (child.go.activeSelfField) child.go.DeactivateTree();
        }

        // ---------- components ----------
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(_transform)) ReplaceTransform(type);
                return _transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) is null) AddComponent(rc.m_Type0);
            // A second instance of a type marked [DisallowMultipleComponent] is added without
            // complaint here, unlike Unity, which refuses it.
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            InitSerializedFields(c, type, 0);
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                mb.awoken = true;
                Engine.Send(mb, "Awake");
                if (mb.enabledField && activeInHierarchy && !mb.destroyed) Engine.Send(mb, "OnEnable");
            }
            return c;
        }

        // A RectTransform takes the place of the plain Transform, keeping its place in the hierarchy.
        internal void ReplaceTransform(Type type)
        {
            Transform old = _transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.go = this;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentField = old.parentField;
            if (!(old.parentField is null)) old.parentField.children[old.parentField.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (Transform ch in t.children) ch.parentField = t;
            components[0] = t;
            _transform = t;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                T own = GetComponent<T>();
                if (own != null) return own;
            }
            foreach (Transform child in _transform.children)
            {
                T found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = _transform; !(t is null); t = t.parentField)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // ---------- Find ----------
        public static GameObject Find(string name)
        {
            // Only exact names are matched here, unlike Unity, whose Find also accepts a hierarchy
            // path such as "Parent/Child".
            foreach (GameObject go in Engine.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag finds nothing and gives null in this stub, unlike Unity, which throws a
        /// UnityException for a tag that is not defined in the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        // ---------- serialized fields: what Unity would keep, and how it leaves them before Awake ----------
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                return !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);
            }
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsGenericType || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static object NewPlain(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // Null arrays and lists become empty, strings "", [Serializable] classes created; Unity objects stay null.
        static void InitSerializedFields(object obj, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || !IsSerialized(f) || f.GetValue(obj) != null) continue;
                    object v;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
                    else if (depth < 7)
                    {
                        // Nested [Serializable] classes are created only down to depth 7 here,
                        // while Unity's serializer goes to its depth limit of 10.
                        v = NewPlain(ft);
                        InitSerializedFields(v, ft, depth + 1);
                    }
                    else continue;
                    f.SetValue(obj, v);
                }
        }
    }
}
