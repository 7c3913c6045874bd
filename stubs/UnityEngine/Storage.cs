// Stand-in for the Unity engine: PlayerPrefs (JSON file in GAME_DATA_DIR) and JsonUtility (over Newtonsoft)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object gate = new object();
        private static Dictionary<string, object> values;
        private static string file;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            lock (gate)
            {
                file = Path.Combine(Application.DataDir, "playerprefs.json");
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return;
                try
                {
                    foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
                    {
                        if (p.Value.Type == JTokenType.Integer) values[p.Name] = p.Value.Value<int>();
                        else if (p.Value.Type == JTokenType.Float) values[p.Name] = p.Value.Value<float>();
                        else values[p.Name] = p.Value.ToString();
                    }
                }
                catch (Exception ex) { Debug.LogWarning("PlayerPrefs file unreadable: " + ex.Message); }
            }
        }

        /// <summary>
        /// Each change is written to the file at once here, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or a normal quit.
        /// </summary>
        private static void Set(string key, object v) { lock (gate) { Values[key] = v; WriteFile(); } }
        private static T Get<T>(string key, T def) { lock (gate) return Values.TryGetValue(key, out var v) && v is T t ? t : def; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void DeleteKey(string key) { lock (gate) { if (Values.Remove(key)) WriteFile(); } }

        private static void WriteFile()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var tmp = file + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(values, Formatting.Indented));
            File.Move(tmp, file, true);
        }
    }

    public static class JsonUtility
    {
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var chain = new List<Type>();
                for (var t = objectType; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType) chain.Insert(0, t);
                if (chain.Count == 0) for (var t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Fields that hold engine objects are left out here, whereas Unity writes
                        // them as instance ID references.
                        if (EngineHost.IsSerializedField(f) && !typeof(Object).IsAssignableFrom(f.FieldType)) list.Add(f);
                    }
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            FloatParseHandling = FloatParseHandling.Double,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }
}
