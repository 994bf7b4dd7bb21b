// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): a prefab placed under the path by
// StandIn.PlacePrefab, else a TextAsset from a file under StandIn.ResourcesPath; anything else (sprites,
// audio) loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string m_Text = "";
        internal byte[] m_Bytes = new byte[0];

        public string text
        {
            get { return m_Text; }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }

    public sealed class Resources
    {
        private static readonly string[] s_Extensions = { ".txt", ".csv", ".bytes", ".json", ".xml", "" };
        internal static readonly Dictionary<string, TextAsset> s_Cache = new Dictionary<string, TextAsset>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.ToLowerInvariant();
            GameObject prefab;
            if (s_Prefabs.TryGetValue(key, out prefab) && prefab.IsAlive())
            {
                if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                {
                    return prefab;
                }
                return typeof(Component).IsAssignableFrom(systemTypeInstance) ? prefab.GetComponent(systemTypeInstance) : null;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            TextAsset asset;
            if (s_Cache.TryGetValue(key, out asset) && asset.IsAlive())
            {
                return asset;
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            asset = new TextAsset();
            asset.m_Name = Path.GetFileName(path);
            asset.m_Bytes = File.ReadAllBytes(file);
            asset.m_Text = new UTF8Encoding(false).GetString(asset.m_Bytes).TrimStart('\uFEFF');
            s_Cache[key] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// Both LoadAsync overloads finish loading inside the call, before the request is returned,
        /// whereas Unity spreads an asynchronous load over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load(path, typeof(T)));
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, TextAsset> pair in new List<KeyValuePair<string, TextAsset>>(s_Cache))
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    s_Cache.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Nothing is unloaded here, and the TextAsset cache is left as it is; Unity frees every
        /// asset that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation(true);
        }

        // Tries each extension; path parts are matched without regard to case, as Unity does.
        private static string FindFile(string path)
        {
            string dir = StandIn.ResourcesPath;
            string[] parts = path.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = FindEntry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
                if (dir == null)
                {
                    return null;
                }
            }
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            foreach (string ext in s_Extensions)
            {
                string file = FindEntry(files, parts[parts.Length - 1] + ext);
                if (file != null)
                {
                    return file;
                }
            }
            return null;
        }

        private static string FindEntry(string[] entries, string name)
        {
            string match = null;
            foreach (string entry in entries)
            {
                string entryName = Path.GetFileName(entry);
                if (entryName == name)
                {
                    return entry;
                }
                if (match == null && string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase))
                {
                    match = entry;
                }
            }
            return match;
        }
    }
}
