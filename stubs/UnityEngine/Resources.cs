// Stand-in for the Unity engine: Resources.Load. A TextAsset is read from Resources/<path>.json (or .txt)
// beside the program, null when missing; any other asset is a blank placeholder named by its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                foreach (string ext in new[] { ".json", ".txt" })
                    if (File.Exists(file + ext))
                        return (T)(Object)new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                return null;
            }
            // the same asset for the same path, as Unity gives
            if (!placeholders.TryGetValue((typeof(T), path), out Object asset) || asset == null)
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = path;
                placeholders[(typeof(T), path)] = asset;
            }
            return (T)asset;
        }
    }
}
