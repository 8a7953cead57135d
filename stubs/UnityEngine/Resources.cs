// Stand-in for the Unity engine (UnityEngine): Resources. ScriptableObject assets are JSON
// files under src/Resources/ (copied to the output's Resources folder): "$type" names the
// concrete type, the other members are its serialized fields, the asset's name is the file
// name. GameObject prefabs are object trees the host registers under their path. Art (sprites,
// fonts, clips, textures) is a blank placeholder named after its asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Load chooses its source by the requested type: requests for GameObject, Component or plain
    /// Object first try a registered prefab, which is built once and then cached. Next it tries a
    /// JSON file under Root, resolving "$type" among the types of the assembly that holds Object,
    /// caching the asset by its path and then filling it through JsonUtility. Any other request
    /// falls back to a placeholder. LoadAll reads typed JSON files in ordinal path order, then adds
    /// every prefab whose key begins with the folder.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host: registers the builder of the prefab at a Resources path.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
            cache.Remove("prefab:" + path);
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab != null)
                {
                    if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
                    return prefab.GetComponent(type);
                }
                if (type != typeof(Object)) return null;
            }
            string file = Path.Combine(Root, path + ".json");
            if (File.Exists(file))
            {
                Object asset = LoadAsset(path, file);
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) return null;
            // For a missing asset whose type has a public parameterless constructor, this stub
            // gives back a cached blank object, whereas Unity's Load gives null for any path that
            // does not exist.
            return Placeholder(path, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type type)
        {
            var result = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - ".json".Length);
                    if (!HasType(file)) continue;
                    Object asset = LoadAsset(rel, file);
                    if (type.IsInstanceOfType(asset)) result.Add(asset);
                }
            }
            string prefix = path.Length == 0 ? "" : path.TrimEnd('/') + "/";
            foreach (string key in prefabBuilders.Keys.Where(k => k.StartsWith(prefix)).ToList())
            {
                GameObject prefab = LoadPrefab(key);
                if (type.IsInstanceOfType(prefab)) result.Add(prefab);
                else if (typeof(Component).IsAssignableFrom(type) && prefab.GetComponent(type) != null) result.Add(prefab.GetComponent(type));
            }
            return result.ToArray();
        }

        static bool HasType(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("$type", out _);
        }

        static GameObject LoadPrefab(string path)
        {
            if (cache.TryGetValue("prefab:" + path, out var cached)) return (GameObject)cached;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            GameObject prefab = Engine.BuildAsset(build);
            cache["prefab:" + path] = prefab;
            return prefab;
        }

        static Object LoadAsset(string path, string file)
        {
            if (cache.TryGetValue(path, out var cached)) return cached;
            string json = File.ReadAllText(file);
            using var doc = JsonDocument.Parse(json);
            if (!doc.RootElement.TryGetProperty("$type", out var typeName)) return null;
            Type type = FindType(typeName.GetString());
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            JsonUtility.FromJsonOverwrite(json, asset);
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }

        internal static Type FindType(string name)
        {
            Type found = typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.FullName == name)
                ?? typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
            if (found == null) throw new InvalidOperationException($"No type named {name} for a resource");
            return found;
        }

        static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out var cached)) return cached;
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = Path.GetFileName(path);
            return cache[key] = o;
        }
    }
}
