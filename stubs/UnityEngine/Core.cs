// Stand-in for the Unity engine's static services (UnityEngine): log, random numbers, saved
// preferences, the application, time and the languages a device reports. Headless: nothing is
// drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        /// <summary>Errors logged since the program started; the host's exit code tells of them.</summary>
        public static int ErrorCount { get; private set; }

        public static void LogError(object message)
        {
            ErrorCount++;
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) { _random = new System.Random(seed); }

        public static float value { get { return (float)_random.NextDouble(); } }

        /// <summary>The upper bound is excluded, as in Unity.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }

    public enum SystemLanguage
    {
        ChineseTraditional, ChineseSimplified, English, French, Portuguese, Japanese, Korean, Thai,
        German, Spanish
    }

    public static class Application
    {
        /// <summary>The save folder; the host sets it from --data.</summary>
        public static string persistentDataPath { get; set; } = "save";

        public static string streamingAssetsPath { get; } =
            Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;

        /// <summary>The game's version, one after the 1.0.x and 1.1.x saves whose skills are refunded.</summary>
        public static string version { get; } = "1.2.0";

        public static bool isPlaying { get; set; } = true;

        /// <summary>Links are not opened here; the last one asked for is kept and logged.</summary>
        public static string LastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("open url: " + url);
        }

        public static void Quit() { isPlaying = false; }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, read again when that folder changes.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return _values;
            }
        }

        /// <summary>Forgets what was read, so the file is read again (a new run of the program).</summary>
        internal static void Reload() { _values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out var i) ? i : 0;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
