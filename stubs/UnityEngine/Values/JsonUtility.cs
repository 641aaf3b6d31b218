// Stand-in for UnityEngine's JsonUtility on System.Text.Json: public and [SerializeField] fields only, never properties.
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
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Unity also offers FromJsonOverwrite to fill an existing object, but here the two readers
        /// always build a new root object.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            using var doc = JsonDocument.Parse(json);
            return Read(type, doc.RootElement, null);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                        && !f.IsDefined(typeof(NonSerializedAttribute)) && Supported(f.FieldType))
                        yield return f;
        }

        static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool IsObject(Type t) => !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(object).Assembly
            && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Namespace == "UnityEngine");

        static bool Supported(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || IsObject(t) || ElementType(t) is Type e && ElementType(e) == null && Supported(e);

        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.FieldType, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        static void Write(Utf8JsonWriter w, Type t, object v)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (object item in (IEnumerable)v) Write(w, e, item);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? New(t));
        }

        static object Read(Type t, JsonElement e, object existing)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsPrimitive || t.IsEnum)
            {
                long n = e.TryGetInt64(out long l) ? l : (long)e.GetDouble();
                return t.IsEnum ? Enum.ToObject(t, n) : Convert.ChangeType(n, t);
            }
            if (ElementType(t) is Type et)
            {
                var list = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(et, item, null));
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, list.Count);
                    for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
                    return a;
                }
                var l2 = (IList)Activator.CreateInstance(t);
                foreach (object item in list) l2.Add(item);
                return l2;
            }
            object obj = existing ?? New(t);
            if (e.ValueKind == JsonValueKind.Object)
                foreach (FieldInfo f in Fields(t))
                    if (e.TryGetProperty(f.Name, out JsonElement fe))
                        f.SetValue(obj, Read(f.FieldType, fe, f.GetValue(obj)));
            return obj;
        }
    }
}
