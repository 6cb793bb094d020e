// Stand-in for the Unity engine: UnityEngine.Object (names, Instantiate, Destroy, Find*, destroyed-is-null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string _name = "";

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name : _name;
            set { if (this is Component c && c.go != null) c.go.name = value; else _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return false;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is Object o && this == o);
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        // ---------- Instantiate ----------
        public static T Instantiate<T>(T original) where T : Object => (T)CloneObject(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)CloneObject(original, position, rotation);

        static Object CloneObject(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                // A plain Object such as a ScriptableObject is copied shallowly here, so its
                // lists, arrays and [Serializable] class fields stay shared with the original,
                // unlike Unity, which gives the copy its own serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(srcGo, null, map);
            clone.name = srcGo.name + "(Clone)";
            if (pos.HasValue) clone.transform.position = pos.Value;
            if (rot.HasValue) clone.transform.rotation = rot.Value;
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                    CopySerializedFields(src, (Component)pair.Value, src.GetType(), map);
            foreach (var pair in map)
                if (pair.Key is Animator a) ((Animator)pair.Value).CopyStateBehaviours(a);
            if (clone.activeSelf) clone.ActivateTree();
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfField = src.activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) go.ReplaceTransform(st.GetType());
            Transform t = go.transform;
            map[st] = t;
            t.SetParentRaw(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st.GetType() != typeof(Transform)) CopySerializedFields(st, t, st.GetType(), map);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                if (nc is Behaviour nb) nb.enabledField = ((Behaviour)c).enabledField;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children.ToArray())
                if (!child.destroyed) CloneHierarchy(child.gameObject, t, map);
            return go;
        }

        // Copies what Unity serializes: public or [SerializeField] fields of the game's scripts; the data
        // fields of the stand-in's own components (not readonly, not [NonSerialized]).
        static void CopySerializedFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Transform) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType ? f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) : !GameObject.IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (!GameObject.IsSerializableType(t)) return v;
            // a [Serializable] class or struct of the game: copied field by field
            object copy = GameObject.NewPlain(t);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (GameObject.IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // ---------- Destroy ----------
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform)
            {
                Console.Error.WriteLine("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            Engine.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go == null) return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ---------- Find ----------
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in FindAll(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type) => new List<Object>(FindAll(type)).ToArray();

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}
