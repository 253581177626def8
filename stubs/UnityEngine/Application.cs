// Stands in for Unity's application paths, Resources and PlayerPrefs: the host sets the paths,
// Resources reads image files as sprites, PlayerPrefs keeps its values in one file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Set by the host: the game's data folder, with Resources and StreamingAssets in it.
        /// </summary>
        public static string dataPath { get; set; }

        /// <summary>
        /// Set by the host: where saved data is kept.
        /// </summary>
        public static string persistentDataPath { get; set; }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }
    }

    public static class Resources
    {
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

        /// <summary>
        /// One sprite per image file in the folder under dataPath/Resources, named after the file.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder)
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) })
                .ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            return LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(s => s.name == Path.GetFileName(path));
        }
    }

    public static class PlayerPrefs
    {
        private static string _file;
        private static Dictionary<string, string> _values;

        /// <summary>
        /// The values saved under persistentDataPath, read again when that path changes.
        /// </summary>
        private static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != _file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }
    }
}
