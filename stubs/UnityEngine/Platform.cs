// Stand-in for the Unity engine's platform services: paths, screen, device, PlayerPrefs kept in a
// file, JsonUtility handed on to System.Text.Json, and Resources and AssetBundle read from plain files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string m_streamingAssetsPath;

        public static string dataPath { get; set; }

        public static string streamingAssetsPath
        {
            get { return m_streamingAssetsPath ?? dataPath + "/StreamingAssets"; }
            set { m_streamingAssetsPath = value; }
        }

        public static string persistentDataPath { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable sizes here; in Unity width and height are read-only and report the
        /// actual screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                // The store reloads whenever persistentDataPath changes, dropping unsaved values;
                // Unity keeps one store per application.
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // Public properties are written and private [SerializeField] fields are not, unlike
            // Unity's JsonUtility, which works on serialized fields only.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    /// <summary>A bundle is a folder of asset files.</summary>
    public class AssetBundle : Object
    {
        string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string path = Path.Combine(folder, name);
            // Only TextAsset requests succeed; other asset types give null here, while Unity's
            // LoadAsset returns any asset in the bundle.
            return File.Exists(path) ? new TextAsset { name = name, bytes = File.ReadAllBytes(path) } as T : null;
        }
    }

    /// <summary>
    /// Reads assets from files under Assets/Resources. A GameObject is a layout file: the root on
    /// the first line, then one object a line as "path|active|Component,Component|text", the path
    /// below the root.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset as T;
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            asset = typeof(T) == typeof(GameObject) ? Layout(File.ReadAllLines(file)) : new TextAsset { bytes = File.ReadAllBytes(file) };
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            return asset as T;
        }

        static GameObject Layout(string[] lines)
        {
            GameObject root = null;
            foreach (string line in lines.Where(l => l.Length > 0))
            {
                string[] f = line.Split('|');
                string[] path = f[0].Split('/');
                Transform parent = root == null ? null : path.Length == 1 ? root.transform : root.transform.Find(string.Join("/", path, 0, path.Length - 1));
                var go = new GameObject(path[path.Length - 1], false, typeof(RectTransform));
                go.SetActive(f[1] == "1");
                foreach (string type in f[2].Split(',').Where(t => t.Length > 0))
                {
                    go.AddComponent(typeof(Object).Assembly.GetTypes().First(t => t.Name == type && t.IsSubclassOf(typeof(Component))));
                }
                if (f.Length > 3 && go.GetComponent<UI.Text>() != null) go.GetComponent<UI.Text>().text = f[3];
                if (f.Length > 3 && go.GetComponent<UI.InputField>() != null) go.GetComponent<UI.InputField>().text = f[3];
                if (root == null) root = go;
                else go.transform.SetParent(parent, false);
            }
            return root;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in loaded.Where(p => p.Value == assetToUnload).ToArray()) loaded.Remove(pair.Key);
        }

        public static void UnloadUnusedAssets()
        {
            loaded.Clear();
        }
    }
}
