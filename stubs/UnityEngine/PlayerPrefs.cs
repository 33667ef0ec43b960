// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (in memory, written to one file in Application.persistentDataPath).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Kept in memory and rewritten to persistentDataPath/PlayerPrefs.txt at every change; without a data path
    /// (the default) nothing is written. File lines: type letter (i, s), TAB, escaped key, TAB, escaped value.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath
        {
            get
            {
                string dir = Application.persistentDataPath;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "PlayerPrefs.txt");
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            // Unity writes its preferences to disk only on PlayerPrefs.Save or when the
            // application quits, and it also has float, delete and save calls; this stub has none
            // of those calls and instead rewrites its whole text file on every set.
            Save();
        }

        static void Save()
        {
            string file = FilePath;
            if (file == null)
                return;
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                char type = pair.Value is int ? 'i' : 's';
                string text = System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
        }

        /// <summary>Drops what is in memory and reads the file again.</summary>
        internal static void Load()
        {
            values.Clear();
            string file = FilePath;
            if (file == null || !File.Exists(file))
                return;
            foreach (string line in File.ReadAllText(file, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                if (parts[0] == "i")
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else
                    values[key] = text;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
