// Stands in for Unity's UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath,
// written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is stored with its kind ("i", "f" or "s") in front, as Unity keeps one kind per key.
        static Dictionary<string, string> sValues;
        static string sFile;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (sValues == null || file != sFile)
                {
                    sFile = file;
                    sValues = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return sValues;
            }
        }

        static void Set(string key, string kind, string value)
        {
            Values[key] = kind + value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(sFile));
            File.WriteAllText(sFile, JsonSerializer.Serialize(sValues));
        }

        static string Get(string key, string kind)
        {
            string stored;
            if (Values.TryGetValue(key, out stored) && stored.StartsWith(kind))
                return stored.Substring(kind.Length);
            return null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string s = Get(key, "i");
            return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key)
        {
            string s = Get(key, "f");
            return s == null ? 0f : float.Parse(s, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s", value);
        }

        public static string GetString(string key)
        {
            return Get(key, "s") ?? "";
        }
    }
}
