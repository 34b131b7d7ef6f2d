// Stand-in for UnityEngine's Resources and TextAsset: text assets are read from EngineHost.ResourcesPath; other assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".xml", ".txt" };
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// A text file Resources/&lt;path&gt;(.xml|.txt) as a TextAsset; otherwise a blank placeholder of the asked type named
        /// after the asset (a GameObject for prefabs and plain Object, so a missing text asset read `as TextAsset` is null).
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (cache.TryGetValue(key, out var asset)) return asset;
            var file = textExtensions.Select(e => Path.Combine(EngineHost.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
            var name = Path.GetFileName(path);
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            else if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                asset = new GameObject(name, true);
            else
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = name;
            }
            return cache[key] = asset;
        }

        public static void UnloadUnusedAssets() { }
    }
}
