// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath
// (written on each Set, reloaded when that folder changes).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Current
        {
            get
            {
                string file = FilePath;
                if (store == null || file != loadedFrom)
                {
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                    loadedFrom = file;
                }
                return store;
            }
        }

        static void Write() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Current));

        public static int GetInt(string key, int defaultValue = 0) =>
            Current.ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Current.floats.TryGetValue(key, out float v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Store s = Current;
            s.floats.Remove(key);
            s.ints[key] = value;
            // This saves to disk at once. Unity keeps the change in memory until PlayerPrefs.Save
            // or a normal quit.
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Store s = Current;
            s.ints.Remove(key);
            s.floats[key] = value;
            Write();
        }
    }
}
