// Stand-in for UnityEngine's static services: Time (the simulated clock EngineLoop advances),
// Application, PlayerPrefs (a file in EngineLoop.DataFolder), Resources (files beside the program),
// Input (keys the host presses), Cursor, Random (System.Random) and Debug (stdout).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        public static float time => (float)EngineLoop.time;
        /// <summary>1/60 s, or fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : EngineLoop.FrameSeconds;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => EngineLoop.FrameCount;
    }

    public static class Application
    {
        public static bool isBatchMode { get; private set; }
        public static int targetFrameRate { get; set; } = -1;

        internal static void Reset(bool batchMode)
        {
            isBatchMode = batchMode;
            targetFrameRate = -1;
        }

        /// <summary>Sends OnApplicationQuit to the live behaviours, then sets EngineLoop.QuitRequested.</summary>
        public static void Quit() => EngineLoop.Quit();
    }

    /// <summary>Kept in EngineLoop.DataFolder/PlayerPrefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static string FilePath => EngineLoop.DataFolder == null ? null : Path.Combine(EngineLoop.DataFolder, "PlayerPrefs.json");

        internal static void Load()
        {
            values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))) values[kv.Key] = kv.Value;
        }

        public static void Save()
        {
            if (FilePath == null) return;
            Directory.CreateDirectory(EngineLoop.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
    }

    /// <summary>Loads from the Resources folder beside the running program: Resources/&lt;path&gt;.* as a TextAsset.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, TextAsset> cache = new Dictionary<string, TextAsset>();

        internal static void Reset() => cache.Clear();

        /// <summary>Null when no file matches or the asked type cannot hold a TextAsset.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            if (cache.TryGetValue(path, out TextAsset known)) return known;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            var asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            cache[path] = asset;
            return asset;
        }
    }

    public static class Input
    {
        /// <summary>True for the frame(s) the host holds the key in EngineLoop.KeysDown.</summary>
        public static bool GetKeyDown(KeyCode key) => EngineLoop.KeysDown.Contains(key);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>[0, 1], both ends included.</summary>
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
        /// <summary>min included, max excluded (when max &lt; min: in (max, min]).</summary>
        public static int Range(int minInclusive, int maxExclusive)
            => minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive)
             : minInclusive == maxExclusive ? minInclusive : rng.Next(maxExclusive + 1, minInclusive + 1);
        /// <summary>Both ends included.</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    }

    /// <summary>Every log call writes one line to stdout.</summary>
    public static class Debug
    {
        private static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.Out.WriteLine("Exception: " + exception);
    }
}
