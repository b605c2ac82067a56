// Stand-in for the Unity engine: PlayerPrefs, kept in one JSON file (playerprefs.json) in the folder
// named by GAME_PREFS_DIR (default ./prefs), written on each change and read again when the folder
// setting changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each key in one of three per-kind dictionaries, which Data loads lazily and reloads
    /// whenever the folder setting yields a new path; each change rewrites the whole store through
    /// a temporary file that then replaces the real one.
    /// </summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static string loadedPath;

        internal static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Directory.GetCurrentDirectory(), "prefs");
                }
                return Path.GetFullPath(dir);
            }
        }

        static string FilePath
        {
            get { return Path.Combine(Folder, "playerprefs.json"); }
        }

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || path != loadedPath)
                {
                    loadedPath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        internal static void Unload()
        {
            store = null;
        }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            string temp = loadedPath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(store));
            File.Move(temp, loadedPath, true);
        }

        // A key holds one value of one kind; setting it under another kind replaces it.
        static void Remove(Store s, string key)
        {
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        static void Set<T>(string key, T value, Func<Store, Dictionary<string, T>> kind)
        {
            Store s = Data;
            Remove(s, key);
            kind(s)[key] = value;
            // Unity keeps changes in memory until PlayerPrefs.Save or quit; here each change is
            // already on disk when the setter returns.
            Write();
        }

        public static void SetInt(string key, int value) { Set(key, value, s => s.ints); }
        public static void SetFloat(string key, float value) { Set(key, value, s => s.floats); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty, s => s.strings); }

        public static int GetInt(string key) { return Data.ints.TryGetValue(key, out int v) ? v : 0; }
        public static float GetFloat(string key) { return Data.floats.TryGetValue(key, out float v) ? v : 0f; }
        public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static bool HasKey(string key)
        {
            Store s = Data;
            return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(Data, key);
            Write();
        }

        public static void DeleteAll()
        {
            Store s = Data;
            s.ints.Clear();
            s.floats.Clear();
            s.strings.Clear();
            Write();
        }
    }
}
