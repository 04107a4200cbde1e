// Stand-in for the engine (see README): PlayerPrefs kept in one JSON file, and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        static string path = "PlayerPrefs.json";
        static Store store;

        // Host: the file (default PlayerPrefs.json in the working folder); setting it reloads from that file.
        public static string FilePath { get => path; set { path = value; store = null; } }

        static Store Data => store ??= File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { DeleteKey(key); Data.Strings[key] = value; Save(); }
        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        public static void DeleteKey(string key)
        {
            if (Data.Ints.Remove(key) | Data.Floats.Remove(key) | Data.Strings.Remove(key)) Save();
        }
        public static void DeleteAll() { store = new Store(); Save(); }
        // Every change is written through at once, so a save survives the program's end.
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
    }

    // Public fields only (never properties) of [Serializable] classes and the engine's structs;
    // lists and arrays; enums as numbers; Vector3 as x, y, z.
    public static class JsonUtility
    {
        /// <summary>
        /// A top-level array or list comes out here as a JSON array, where Unity's JsonUtility
        /// gives an empty object.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : ToNode(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) =>
            string.IsNullOrWhiteSpace(json) ? default : (T)FromNode(JsonNode.Parse(json), typeof(T));

        /// <summary>
        /// Private fields marked SerializeField are left out here, though Unity's JsonUtility
        /// writes and reads them.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t) =>
            (t.BaseType != null && t.BaseType != typeof(object) && t.BaseType != typeof(ValueType) ? Fields(t.BaseType) : Enumerable.Empty<FieldInfo>())
            .Concat(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                     .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Supported(f.FieldType)));

        static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Composite(Type t) =>
            !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) &&
            (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") || t.IsValueType && t.Namespace == "UnityEngine");
        static bool Supported(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || Composite(t) ||
                                         ElementType(t) is Type e && ElementType(e) == null && Supported(e);

        static JsonNode ToNode(object v, Type t)
        {
            if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            switch (v)
            {
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IConvertible c when t.IsPrimitive: return JsonValue.Create(c.ToInt64(null));
            }
            if (ElementType(t) is Type e)
            {
                var arr = new JsonArray();
                if (v != null) foreach (var item in (IEnumerable)v) arr.Add(ToNode(item ?? New(e), e));
                return arr;
            }
            v ??= New(t);   // a missing nested object is written as a fresh one
            var o = new JsonObject();
            foreach (var f in Fields(t)) o[f.Name] = ToNode(f.GetValue(v), f.FieldType);
            return o;
        }

        static object New(Type t) => t == typeof(string) ? "" : Activator.CreateInstance(t, true);

        /// <summary>
        /// A top-level array or list is read here, where Unity's JsonUtility requires the JSON to
        /// represent an object.
        /// </summary>
        static object FromNode(JsonNode n, Type t)
        {
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return n.GetValue<string>();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (long)n.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t);
            if (ElementType(t) is Type e)
            {
                var items = n.AsArray().Select(x => FromNode(x, e)).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i); return a; }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            object obj = New(t);
            var json = n.AsObject();
            foreach (var f in Fields(t))
                if (json.TryGetPropertyValue(f.Name, out var child)) f.SetValue(obj, FromNode(child, f.FieldType));
            return obj;
        }
    }
}
