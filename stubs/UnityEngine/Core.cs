// Stand-in for Unity's static services: Time, Screen, Input, Application, Debug, Resources, PlayerPrefs,
// SystemInfo, LayerMask. Values the device would give are settable by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This stays at 1/60 s unless the host sets it, while in Unity it is the measured time
        /// since the last frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The change takes effect at once here, while Unity switches resolution only after the
            // current frame finishes.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Application
    {
        static string _persistent;
        public static List<string> OpenedURLs { get; } = new List<string>();
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isMobilePlatform { get; set; }
        public static bool isEditor { get; set; }
        public static string version { get; set; } = "1.0.0";
        public static string persistentDataPath
        {
            get
            {
                // This defaults to a folder under the system temp path, created on first read; in
                // Unity the path is read-only and set by the platform.
                if (_persistent == null) Directory.CreateDirectory(_persistent = Path.Combine(Path.GetTempPath(), "client-persistent"));
                return _persistent;
            }
            set => _persistent = value;
        }
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>No browser or dialer here: prints the URL and keeps it in OpenedURLs.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            OpenedURLs.Add(url);
        }

        internal static void Reset()
        {
            OpenedURLs.Clear();
            platform = RuntimePlatform.LinuxPlayer;
            systemLanguage = SystemLanguage.English;
            isMobilePlatform = isEditor = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    /// <summary>Loads from the host's asset table (Host.AddAsset); null when the path is unknown.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
        /// <summary>
        /// Frees nothing here, while Unity's call unloads assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    /// <summary>Kept in prefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, JsonElement> data;

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (data == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    data = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
                }
                return data;
            }
        }
        static void Set(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void Save()
        {
            string json = JsonSerializer.Serialize(Data);
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, json);
        }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key)
            => Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
        public static int GetInt(string key)
            => Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : 0;
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get; } = Environment.OSVersion.ToString();
        /// <summary>
        /// The value follows the settable Application.platform, not the machine actually running
        /// the code.
        /// </summary>
        public static OperatingSystemFamily operatingSystemFamily => Application.platform switch
        {
            RuntimePlatform.WindowsPlayer or RuntimePlatform.WindowsEditor => OperatingSystemFamily.Windows,
            RuntimePlatform.OSXPlayer or RuntimePlatform.OSXEditor => OperatingSystemFamily.MacOSX,
            RuntimePlatform.LinuxPlayer => OperatingSystemFamily.Linux,
            _ => OperatingSystemFamily.Other
        };
        public static string deviceModel { get; set; } = "PC";
        public static bool supportsGyroscope { get; set; }
    }

    /// <summary>Built-in layers plus project layers, numbered from 8 on first use of a name.</summary>
    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            // An unknown name gets the next free index here, while Unity's NameToLayer returns -1
            // for a name that is not a layer.
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
