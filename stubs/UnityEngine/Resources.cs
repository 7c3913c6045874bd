// Stand-in for the Unity engine: Resources (JSON ScriptableObjects, registered prefabs, blank art) and ScriptableObject
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return Create(type, null); }
        internal static ScriptableObject Create(Type type, string json)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            if (json != null) JsonUtility.FromJsonOverwrite(json, so);
            foreach (var m in new[] { "Awake", "OnEnable" })
            {
                var mi = MessageCache.Find(type, m, 0);
                if (mi == null) continue;
                try { mi.Invoke(so, null); }
                catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            }
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; SetDone(); }
        public Object asset { get; }
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        internal static void Clear() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object) && EngineHost.prefabs.ContainsKey(path))
            {
                if (EngineHost.prefabs.TryGetValue(path, out var prefab) && prefab) return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type))
                return EngineHost.prefabs.TryGetValue(path, out var host) && host ? host.GetComponent(type) : null;
            if (cache.TryGetValue((path, type), out var cached) && cached) return cached;
            if (type == typeof(Object)) type = ScriptType(path) ?? type;
            Object result;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                var so = ScriptableObject.Create(type, File.ReadAllText(file));
                so.name = Path.GetFileName(path);
                result = so;
            }
            else if (type == typeof(GameObject))
            {
                // Any GameObject path loads here, as an empty object named after the path's last
                // segment, whereas Unity gives null for a path with no asset.
                var go = new GameObject(Path.GetFileName(path));
                EngineHost.MakeAsset(go);
                result = go;
            }
            else if (type == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string text = null;
                foreach (var ext in new[] { ".txt", ".json", ".bytes", "" })
                    if (File.Exists(file + ext)) { text = File.ReadAllText(file + ext); break; }
                if (text == null) return null;
                result = new TextAsset(text) { name = Path.GetFileName(path) };
            }
            else if (type == typeof(Object) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            else
            {
                // Any other concrete type is built fresh whether or not an asset exists, whereas
                // Unity gives null for a missing path.
                result = (Object)Activator.CreateInstance(type, true);
                result.name = Path.GetFileName(path);
            }
            cache[(path, type)] = result;
            return result;
        }

        // A typeless load of a JSON asset takes the class that its "m_Script" names, as a Unity asset names its script.
        private static Type ScriptType(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var name = (string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file))["m_Script"];
            if (name == null) return null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name);
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        /// <summary>
        /// Nothing is unloaded here and the operation is already done, whereas Unity frees assets
        /// that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new ResourceRequest(null); }
    }
}
