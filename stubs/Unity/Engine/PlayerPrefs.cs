// Stand-in for Unity's PlayerPrefs: int, float and string values by key, kept in the JSON file
// PlayerPrefs.json under Application.persistentDataPath (written on every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly object gate = new object();
        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = Read();
                }
                return store;
            }
        }

        private static Store Read()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    return JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
            }
            return new Store();
        }

        // Reads the file again (EngineLoop.Reset).
        internal static void Reload()
        {
            lock (gate)
            {
                store = Read();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                string path = FilePath;
                string temp = path + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(temp, path, true);
            }
        }

        private static void Set<T>(string key, T value, Func<Store, Dictionary<string, T>> table)
        {
            lock (gate)
            {
                Store s = Data;
                s.ints.Remove(key);
                s.floats.Remove(key);
                s.strings.Remove(key);
                table(s)[key] = value;
                // Every setter writes the whole file at once, while Unity keeps changes in memory
                // and writes them to disk only on Save or when the application quits.
                Save();
            }
        }

        private static T Get<T>(string key, T defaultValue, Func<Store, Dictionary<string, T>> table)
        {
            lock (gate)
            {
                return table(Data).TryGetValue(key, out T value) ? value : defaultValue;
            }
        }

        public static void SetInt(string key, int value) => Set(key, value, s => s.ints);
        public static void SetString(string key, string value) => Set(key, value ?? "", s => s.strings);
        public static int GetInt(string key) => Get(key, 0, s => s.ints);
        public static string GetString(string key) => Get(key, "", s => s.strings);

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                Store s = Data;
                return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
            }
        }
    }
}
