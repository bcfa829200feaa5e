// Stands in for UnityEngine.Resources: Load reads Resources/<path>.(xml|txt|bytes|csv) from the folder of the
// running program into a TextAsset; any other asset type is not on this machine and loads as null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Unity's text assets also include .html, .htm, .yaml and .fnt files, which load as null
        /// here.
        /// </summary>
        static readonly string[] s_Extensions = { ".xml", ".txt", ".bytes", ".csv", ".json" };
        static readonly Dictionary<string, TextAsset> s_Cache = new Dictionary<string, TextAsset>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return null;
            TextAsset asset;
            if (s_Cache.TryGetValue(path, out asset) && asset != null)
                return asset;
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in s_Extensions)
            {
                string file = Path.Combine(root, path.Replace('\\', '/') + ext);
                if (!File.Exists(file))
                    continue;
                asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileName(path);
                s_Cache[path] = asset;
                return asset;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = true;
            return op;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            TextAsset text = assetToUnload as TextAsset;
            if (text == null)
                return;
            foreach (KeyValuePair<string, TextAsset> pair in s_Cache)
            {
                if ((object)pair.Value == text)
                {
                    s_Cache.Remove(pair.Key);
                    break;
                }
            }
        }

        internal static void Reset()
        {
            s_Cache.Clear();
        }
    }
}
