// Stand-in for the Unity engine: JsonUtility, through System.Text.Json. Like Unity: public fields and
// [SerializeField] private ones by exact name, nested [Serializable] classes, arrays and List<T>; no
// constructor runs when reading, and fields missing from the text keep their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4 }))
                WriteObject(writer, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // A MonoBehaviour or ScriptableObject type is created as a bare uninitialized object
            // here, unlike Unity, whose FromJson does not accept those types.
            object obj = type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            using JsonDocument doc = JsonDocument.Parse(json);
            return ReadObject(doc.RootElement, obj, type);
        }

        // the fields Unity serializes, base class first
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Compiler-made backing fields are skipped even with [field: SerializeField],
                    // unlike Unity, which writes and reads them under their backing-field names.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (IsSerializable(f.FieldType)) yield return f;
                }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }

        static bool IsElement(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) ||
            (!typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType &&
             (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(JsonUtility).Assembly)));

        // ---------- writing ----------
        static void WriteObject(Utf8JsonWriter w, object obj, Type type)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(type))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null)
                    foreach (object e in (IEnumerable)v) WriteValue(w, e, et);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? RuntimeHelpers.GetUninitializedObject(t), t); // Unity writes no nulls
        }

        // ---------- reading ----------
        static object ReadObject(JsonElement e, object obj, Type type)
        {
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (FieldInfo f in SerializedFields(type))
                if (e.TryGetProperty(f.Name, out JsonElement fe))
                    f.SetValue(obj, ReadValue(fe, f.FieldType, f.GetValue(obj)));
            return obj;
        }

        static object ReadValue(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.False ? false : current is bool b && b);
            if (t.IsPrimitive || t.IsEnum)
            {
                if (e.ValueKind != JsonValueKind.Number) return current;
                double d = e.GetDouble();
                if (t.IsEnum) return Enum.ToObject(t, (long)d);
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(d, t);
                return Convert.ChangeType(Math.Truncate(d), t);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                    items.Add(ReadValue(item, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            object obj = current ?? (t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t));
            return ReadObject(e, obj, t);
        }
    }
}
