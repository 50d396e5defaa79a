// Part of the plain stand-in for the Unity engine: PlayerPrefs, kept in the plain text file
// EngineHost.PrefsPath (one entry a line: key TAB int|string TAB value, with tab, newline, carriage
// return and backslash escaped). Loaded on first use and again whenever PrefsPath changes; every
// Set rewrites the file, so the values survive a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, object> entries = new SortedDictionary<string, object>(System.StringComparer.Ordinal);
        private static string loadedPath;

        public static int GetInt(string key)
        {
            object value;
            return Entries().TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static string GetString(string key)
        {
            object value;
            return Entries().TryGetValue(key, out value) && value is string ? (string)value : "";
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        /// <summary>
        /// Each Set rewrites the whole file at once, while Unity's PlayerPrefs keeps changes in
        /// memory and writes them to disk only on PlayerPrefs.Save or when the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Entries()[key] = value;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> e in Entries())
            {
                bool isInt = e.Value is int;
                text.Append(Escape(e.Key)).Append('\t').Append(isInt ? "int" : "string").Append('\t');
                text.Append(isInt ? ((int)e.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)e.Value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(loadedPath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(loadedPath, text.ToString());
        }

        private static SortedDictionary<string, object> Entries()
        {
            string path = Path.GetFullPath(EngineHost.PrefsPath);
            if (path == loadedPath) return entries;
            entries.Clear();
            loadedPath = path;
            if (!File.Exists(path)) return entries;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                int number;
                if (parts[1] == "int" && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    entries[Unescape(parts[0])] = number;
                else if (parts[1] == "string") entries[Unescape(parts[0])] = Unescape(parts[2]);
            }
            return entries;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length) { b.Append(c); continue; }
                char n = s[++i];
                b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return b.ToString();
        }
    }
}
