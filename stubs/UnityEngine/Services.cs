// Stand-in for the Unity engine: its static services (log, time, screen, input, random, player
// preferences, application). The host (UnityEngine.Hosting.EngineHost) sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write(Convert.ToString(message)); }
        public static void LogWarning(object message) { EngineHost.Write("Warning: " + message); }
        public static void LogError(object message) { EngineHost.Write("Error: " + message); }
        /// <summary>
        /// The context is dropped here; Unity uses it to tie the message to that object.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
    }

    public static class Time
    {
        /// <summary>Seconds of the last frame: the host's fixed step, never the wall clock.</summary>
        public static float deltaTime { get { return EngineHost.FrameStep; } }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 800;

        /// <summary>
        /// Width and height change at once and fullscreen is ignored; Unity applies a new
        /// resolution only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.KeysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && EngineHost.MouseHeld; }
        public static int touchCount { get { return 0; } }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Does nothing here; Unity lowers the quality level by one.
        /// </summary>
        public static void DecreaseLevel() { }
    }

    public static class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from a fixed seed, so every run repeats one sequence; Unity seeds its generator
        /// differently at each start.
        /// </summary>
        private static System.Random _random = new System.Random(0);

        public static void InitState(int seed) { _random = new System.Random(seed); }

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            EngineHost.Write("Quit");
        }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            EngineHost.Write("OpenURL: " + url);
        }
    }

    /// <summary>Ints and strings kept in a JSON file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { JsonElement v; return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { JsonElement v; return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Every set writes the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6,
        Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13,
        French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31,
        Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
        Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }
}
