// Stand-in for UnityEngine.Application, Debug, PlayerPrefs and Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else save/ in the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return Path.GetFullPath(path);
            }
        }
        public static string version { get; set; } = "1.0";
        /// <summary>Set by Quit: the start program ends its run.</summary>
        public static bool quitting { get; private set; }
        /// <summary>Every URL that OpenURL was asked to open, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void Quit() { quitting = true; }
        /// <summary>
        /// Nothing opens here, unlike Unity, which hands the URL to the system; the call only
        /// appends the URL to openedUrls.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); }
        internal static void Reset() { quitting = false; openedUrls.Clear(); }
    }

    public static class Debug
    {
        /// <summary>
        /// Log prints only when UNITY_LOG is exactly "1", while Unity always logs; LogError and
        /// LogException always write to standard error.
        /// </summary>
        public static bool echo = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        public static void Log(object message) { if (echo) Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        /// <summary>
        /// This body is empty, so no ray is drawn, unlike Unity, which shows it in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// <summary>Kept in playerprefs.json in Application.persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }
        static Store store;
        static string loadedFrom;

        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Store Data
        {
            get
            {
                if (store == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    store = System.IO.File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }
        internal static void Reload() { store = null; Application.Reset(); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data)); }

        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
        /// <summary>
        /// Unity keeps changes in memory until Save or quit, but this stub rewrites the whole file
        /// on every set.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteAll() { store = new Store(); loadedFrom = File; Save(); }
    }

    public static class Input
    {
        /// <summary>The device's tilt; the start program or a test sets it.</summary>
        public static Vector3 acceleration { get; set; }
    }
}
