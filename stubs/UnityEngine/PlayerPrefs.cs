// Stand-in for Unity: PlayerPrefs, kept in a text file (one "type<TAB>key<TAB>value" line per key;
// no key or value the game saves holds a tab or a line break).
// The host may point FilePath elsewhere (tests use a temporary file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, KeyValuePair<char, string>> s_Values = new Dictionary<string, KeyValuePair<char, string>>();
        static string s_Path;

        static PlayerPrefs()
        {
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(dir, "PlaneGame", "PlayerPrefs.txt");
        }

        public static string FilePath
        {
            get { return s_Path; }
            set { s_Path = value; Reload(); }
        }

        internal static void Reload()
        {
            s_Values.Clear();
            if (!File.Exists(s_Path)) return;
            foreach (string line in File.ReadAllLines(s_Path))
            {
                string[] part = line.Split('\t');
                if (part.Length == 3) s_Values[part[1]] = new KeyValuePair<char, string>(part[0][0], part[2]);
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_Path)));
            File.WriteAllLines(s_Path, s_Values.Select(p => p.Value.Key + "\t" + p.Key + "\t" + p.Value.Value));
        }

        static void Set(string key, char type, string value)
        {
            s_Values[key] = new KeyValuePair<char, string>(type, value);
            // Writes the file on every set, whereas Unity keeps changes in memory until Save or
            // quit.
            Save();
        }

        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return s_Values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value) { Set(key, 's', value); }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }

        /// <summary>Host side: every key and its value, sorted by key.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All()
        {
            return s_Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => new KeyValuePair<string, string>(p.Key, p.Value.Value));
        }
    }
}
