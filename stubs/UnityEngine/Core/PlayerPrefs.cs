// Stand-in for UnityEngine's PlayerPrefs (kept in memory; Save writes PlayerPrefs.json in persistentDataPath).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        // Each value is kept as its kind's letter and its text: "i:3", "f:0.5".
        static Dictionary<string, string> Values
        {
            get
            {
                // Unlike Unity, whose prefs are not kept under persistentDataPath, the store here
                // follows that path: when it changes, values are read again from the new folder's
                // file and unsaved ones are dropped.
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || file != s_File)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out string v) && v.Length >= 2 && v[0] == kind ? v.Substring(2) : null;
        }

        static void Set(string key, char kind, string text)
        {
            Values[key] = kind + ":" + text;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, 'f');
            return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            File.WriteAllText(s_File, JsonSerializer.Serialize(values));
        }
    }
}
