// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): typed keys kept in a text file
// (StandIn.PlayerPrefsPath), written on every change, so saves last from one run to the next.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = StandIn.PlayerPrefsPath;
                // The store is read again whenever StandIn.PlayerPrefsPath names another file than
                // the one loaded last, and Save writes to that last-loaded file; Unity keeps a
                // single fixed store per application.
                if (s_Values == null || s_LoadedFrom != path)
                {
                    Load(path);
                }
                return s_Values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(s_LoadedFrom);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(s_LoadedFrom, sb.ToString(), new UTF8Encoding(false));
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        // Line format: type (i, f, s), TAB, key, TAB, value; backslash, TAB, CR and LF escaped.
        private static void Load(string path)
        {
            s_Values = new Dictionary<string, object>();
            s_LoadedFrom = path;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    s_Values[key] = text;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
