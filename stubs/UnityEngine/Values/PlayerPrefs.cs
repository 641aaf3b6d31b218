// Stand-in for UnityEngine's PlayerPrefs (kept in memory and in a JSON file under Application.persistentDataPath).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void ResetState() { prefs = null; loadedFrom = null; }

        /// <summary>
        /// Unity keeps prefs in a platform store, but here they load from a JSON file of
        /// type-tagged strings and reload whenever the data folder changes.
        /// </summary>
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                loadedFrom = FilePath;
                prefs = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)))
                    {
                        string v = kv.Value.Substring(2);
                        prefs[kv.Key] = kv.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture)
                            : kv.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return prefs;
            }
        }

        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }

        public static void Save()
        {
            var file = new Dictionary<string, string>();
            foreach (var kv in Prefs)
                file[kv.Key] = kv.Value switch
                {
                    int i => "i:" + i.ToString(CultureInfo.InvariantCulture),
                    float f => "f:" + f.ToString("R", CultureInfo.InvariantCulture),
                    _ => "s:" + kv.Value
                };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }
    }
}
