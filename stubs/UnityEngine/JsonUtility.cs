// Stand-in for the Unity engine (UnityEngine): JsonUtility, with the engine's rules. Public
// fields and [SerializeField] private fields of [Serializable] types; no properties, no
// dictionaries; enums as numbers. Written and read with System.Text.Json. A reference to an
// engine object read from a string is loaded through Resources (the asset files use that).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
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
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
            {
                WriteObject(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using var doc = JsonDocument.Parse(json);
            // Unity's FromJson throws for types derived from UnityEngine.Object, such as
            // MonoBehaviour; this stub has no such check and builds an instance through Create.
            return ReadInto(doc.RootElement, Create(type));
        }

        /// <summary>Like the engine, a type without a parameterless constructor is made without one.</summary>
        static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (IsSerializableType(f.FieldType)) yield return f;
                }
            }
        }

        static bool IsSerializableType(Type t)
        {
            if (IsSimple(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            return IsStruct(t);
        }

        static bool IsElementType(Type t) => IsSimple(t) || typeof(Object).IsAssignableFrom(t) || IsStruct(t);

        static bool IsSimple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        /// <summary>
        /// The assembly test limits nested [Serializable] classes and structs to those in the same
        /// assembly as Object; Unity accepts them from any assembly, so fields of such types from
        /// other assemblies are neither written nor read here.
        /// </summary>
        static bool IsStruct(Type t)
            => !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
               && !typeof(IDictionary).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
               && t.Assembly == typeof(Object).Assembly;

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object value)
        {
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type == typeof(float)) { w.WriteNumberValue((float)value); return; }
            if (type == typeof(double)) { w.WriteNumberValue((double)value); return; }
            if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", value is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (type.IsArray || type.IsGenericType)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (value != null) foreach (object item in (IEnumerable)value) WriteValue(w, element, item);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, value ?? Activator.CreateInstance(type, true));
        }

        static object ReadInto(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object) return target;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!e.TryGetProperty(f.Name, out JsonElement v)) continue;
                try { f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target))); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException) { }
            }
            return target;
        }

        static object ReadValue(JsonElement v, Type type, object existing)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : existing;
            // Unity reads enums only as numbers; this stub also takes a name string.
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type))
            {
                // Unity never loads an asset from a name string; here a string goes through
                // Resources.Load, and any other value, such as an instanceID object, keeps the
                // field's current reference.
                if (v.ValueKind == JsonValueKind.String) return Resources.Load(v.GetString(), type);
                return existing;
            }
            if (type.IsArray || type.IsGenericType)
            {
                if (v.ValueKind != JsonValueKind.Array) return existing;
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(x => ReadValue(x, element, null)).ToList();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            return ReadInto(v, existing ?? Create(type));
        }
    }
}
