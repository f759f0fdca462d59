// Stand-in for UnityEngine.PlayerPrefs (Unity engine is not part of this project): saved settings, kept in memory and
// written to the file "PlayerPrefs.txt" under Application.persistentDataPath after each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();
        // The file the values in memory belong to; a new PersistentRoot loads its own file.
        static string sBoundFile;

        static string FilePath { get { return Path.Combine(Path.GetFullPath(StandIn.PersistentRoot), "PlayerPrefs.txt"); } }

        static void Load()
        {
            string file = FilePath;
            if (file == sBoundFile) return;
            sBoundFile = file;
            sValues.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                int i;
                if (parts[0] == "i" && int.TryParse(value, out i)) sValues[key] = i;
                else if (parts[0] == "s") sValues[key] = value;
            }
        }

        /// <summary>
        /// Called after every SetString, SetInt and every DeleteKey that removed a key, so each
        /// change reaches the file at once. Unity instead writes to disk on PlayerPrefs.Save or
        /// when the application quits.
        /// </summary>
        static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in sValues)
                sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t')
                  .Append(Escape(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))).Append('\n');
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sBoundFile));
                File.WriteAllText(sBoundFile, sb.ToString(), Encoding.UTF8);
            }
            catch (IOException e)
            {
                Debug.LogWarning("PlayerPrefs could not be saved: " + e.Message);
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) { Load(); return sValues.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Load();
            if (sValues.Remove(key)) Save();
        }

        public static void SetString(string key, string value)
        {
            Load();
            sValues[key] = value ?? "";
            Save();
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            object v;
            return sValues.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            sValues[key] = value;
            Save();
        }

        /// <summary>
        /// Unity's GetInt also has an overload that takes a default value. Here a missing key, or
        /// one holding a string, always gives 0.
        /// </summary>
        public static int GetInt(string key)
        {
            Load();
            object v;
            return sValues.TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        // Forgets the values in memory (the file stays as it is).
        internal static void ResetMemory()
        {
            sValues.Clear();
            sBoundFile = FilePath;
        }
    }
}
