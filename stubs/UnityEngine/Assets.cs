// Stand-in for Unity's asset side: Resources.Load (prefabs as JSON files, blank placeholder files
// for audio, sprites, textures and materials), Instantiate's cloning, asset bundles as JSON files.
// Written from the scripts' calls; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class Material : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue((path, typeof(T)), out Object cached)) return (T)cached;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            Object asset = null;
            if (typeof(T) == typeof(GameObject))
            {
                if (File.Exists(file + ".json")) asset = Prefab.Build(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement);
            }
            else if (Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(file) + ".*").Any(f => !f.EndsWith(".json")))
            {
                // A non-prefab asset here is an empty instance of T named after the file, and
                // nothing in the file is read, unlike Unity, which loads the clip, sprite, texture
                // or material data.
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = Path.GetFileName(file);
            }
            cache[(path, typeof(T))] = asset;
            return (T)asset;
        }

        /// <summary>
        /// Does nothing and returns nothing, unlike Unity, which unloads assets no longer
        /// referenced and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>
    /// Builds a prefab asset from JSON: { "name", "active", "size", "position", "scale",
    /// "components": [ { "type", field: literal or path }, ... ], "children": [ ... ] }.
    /// </summary>
    internal static class Prefab
    {
        internal static GameObject Build(JsonElement json)
        {
            List<(Component, JsonElement)> fields = new List<(Component, JsonElement)>();
            GameObject root = BuildObject(json, fields);
            foreach ((Component component, JsonElement element) in fields)
            {
                foreach (JsonProperty p in element.EnumerateObject().Where(p => p.Name != "type"))
                {
                    FieldInfo field = Cloner.Fields(component.GetType()).FirstOrDefault(f => f.Name == p.Name)
                        ?? throw new InvalidDataException(component.GetType() + " has no field " + p.Name);
                    field.SetValue(component, Value(field.FieldType, p.Value, root));
                }
            }
            return root;
        }

        private static GameObject BuildObject(JsonElement json, List<(Component, JsonElement)> fields)
        {
            GameObject go = new GameObject(json.GetProperty("name").GetString(), true);
            if (json.TryGetProperty("active", out JsonElement active)) go.active = active.GetBoolean();
            RectTransform rect = (RectTransform)go.transform;
            if (json.TryGetProperty("size", out JsonElement size)) rect.sizeDelta = (Vector2)Vector(size);
            if (json.TryGetProperty("position", out JsonElement position)) rect.localPosition = Vector(position);
            if (json.TryGetProperty("scale", out JsonElement scale)) rect.localScale = Vector(scale);
            if (json.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString());
                    fields.Add((go.Attach((Component)Activator.CreateInstance(type, true)), c));
                }
            }
            if (json.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    go.transform.AttachChild(BuildObject(child, fields).transform);
                }
            }
            return go;
        }

        private static readonly string[] namespaces = { "", "UnityEngine.", "UnityEngine.UI.", "UnityEngine.Video." };

        private static Type FindType(string name)
        {
            IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies();
            return namespaces.Select(ns => assemblies.Select(a => a.GetType(ns + name)).FirstOrDefault(t => t != null))
                .FirstOrDefault(t => t != null) ?? throw new InvalidDataException("Unknown component type " + name);
        }

        private static Vector3 Vector(JsonElement e)
        {
            float[] v = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }

        private static object Value(Type type, JsonElement e, GameObject root)
        {
            if (type.IsArray)
            {
                JsonElement[] items = e.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Value(type.GetElementType(), items[i], root), i);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = e.GetString();
                Transform target = path.Length == 0 ? root.transform : root.transform.Find(path)
                    ?? throw new InvalidDataException("No object " + path + " in " + root.name);
                return type == typeof(GameObject) ? target.gameObject : (object)target.gameObject.GetComponent(type);
            }
            if (type.IsEnum) return Enum.Parse(type, e.GetString());
            if (type == typeof(Color)) { float[] c = e.EnumerateArray().Select(x => x.GetSingle()).ToArray(); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1); }
            if (type == typeof(Vector3)) return Vector(e);
            return JsonSerializer.Deserialize(e.GetRawText(), type);
        }
    }

    /// <summary>Instantiate: clones a hierarchy, copies serialized fields, remaps inner references.</summary>
    internal static class Cloner
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        private static bool Serialized(FieldInfo f)
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Only public or SerializeField fields of a value type, string or Object type, or
            // arrays of these, are copied; List fields and fields of serializable classes keep
            // whatever the new instance's constructor gave them, unlike Unity's Instantiate, which
            // copies those too.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObject(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                foreach (FieldInfo f in Fields(pair.Key.GetType()).Where(Serialized))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            }
            foreach (GameObject go in map.Values.OfType<GameObject>().ToList())
                foreach (Component c in go.components.ToList().Where(c => go.activeInHierarchy)) Engine.Awaken(c);
            return map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component copy = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.Where(c => !c.destroyed))
            {
                go.transform.AttachChild(CloneObject(child.gameObject, map).transform);
            }
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    /// <summary>
    /// An asset bundle file: JSON mapping lower-case asset paths to prefabs, or to a video clip's name.
    /// As in the engine, a bundle whose assets are already in a loaded bundle doesn't load until that one is unloaded.
    /// </summary>
    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();

        private readonly Dictionary<string, JsonElement> assets;
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private AssetBundle(string json)
        {
            assets = JsonDocument.Parse(json).RootElement.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone());
        }

        internal static AssetBundle FromBytes(byte[] bytes)
        {
            AssetBundle bundle;
            try { bundle = new AssetBundle(System.Text.Encoding.UTF8.GetString(bytes)); }
            catch (JsonException) { Debug.LogError("Failed to decompress data for the AssetBundle"); return null; }
            if (loadedBundles.Any(b => b.assets.Keys.Intersect(bundle.assets.Keys).Any()))
            {
                Debug.LogError("The AssetBundle can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            loadedBundles.Add(bundle);
            return bundle;
        }

        /// <summary>Lets the bundle's files load again; the scripts unload with false, which keeps the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored, so objects already loaded from the bundle stay even when
            // true is passed, unlike Unity, where true destroys them.
            loadedBundles.Remove(this);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return FromBytes(File.ReadAllBytes(path));
        }

        public string[] GetAllAssetNames() { return assets.Keys.ToArray(); }

        public T LoadAsset<T>(string name) where T : Object
        {
            string key = assets.Keys.FirstOrDefault(k => k == name || Path.GetFileNameWithoutExtension(k) == name.ToLowerInvariant());
            if (key == null) return null;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                JsonElement json = assets[key];
                if (json.ValueKind == JsonValueKind.String) asset = new Video.VideoClip { name = json.GetString() };
                else asset = Prefab.Build(json);
                loaded[key] = asset;
            }
            return asset as T;
        }
    }
}
