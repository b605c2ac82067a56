// Stand-in for the Unity engine: Resources, TextAsset, JsonUtility and placeholder assets. No prefab
// or scene file exists: a prefab path gives a blank prefab (its Find and GetComponent create what is
// missing); a text file under AppContext.BaseDirectory/Resources gives a TextAsset; any other asset
// kind gives a blank placeholder of that kind.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(TextAsset))
            {
                return LoadText(path) as T;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = (GameObject)Cached("prefab:" + path, () => new GameObject(Leaf(path), true, true, false));
                return type == typeof(GameObject) ? prefab as T : prefab.GetOrAdd(type) as T;
            }
            return (T)Cached(type.FullName + ":" + path, () =>
            {
                Object placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = Leaf(path);
                return placeholder;
            });
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object o) || o.destroyed)
            {
                o = make();
                cache[key] = o;
            }
            return o;
        }

        static string Leaf(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        // Resources/<path>.<any extension> beside the running assembly; null when there is none.
        static TextAsset LoadText(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (files.Length == 0)
            {
                return null;
            }
            Array.Sort(files, StringComparer.Ordinal);
            return new TextAsset(File.ReadAllText(files[0])) { name = Leaf(path) };
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Texture : Object
    {
    }

    // Unity's JsonUtility reads public fields (and [SerializeField] ones); handed on to System.Text.Json.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
