// Stand-in for Unity's platform services: Time, Input (touches and keys the host sets), Application
// (scene loading, platform, URLs, quit), PlayerPrefs kept in one file, Resources reading the text
// files shipped beside the program, Debug printing to standard output, and Social (Game Center).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        const float FrameTime = 1f / 60f;
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float timeScale = 1;

        public static float deltaTime { get; private set; }

        /// <summary>
        /// Always 1/60 of a second, and deltaTime is that times timeScale; Unity measures the real
        /// time between frames, and targetFrameRate has no effect here.
        /// </summary>
        public static float unscaledDeltaTime { get { return FrameTime; } }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            time = 0;
            deltaTime = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static Touch[] next = new Touch[0];
        internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Touch[] touches { get; private set; } = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>What the host set for this frame; it lasts one frame.</summary>
        internal static void BeginFrame()
        {
            touches = next;
            next = new Touch[0];
            keys = nextKeys;
            nextKeys = new HashSet<KeyCode>();
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        public static int targetFrameRate;

        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return true; } }

        /// <summary>The scene loads at the end of this frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }

        /// <summary>
        /// Only prints the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>Strings kept in one JSON file, so the next run finds what this one saved.</summary>
    public static class PlayerPrefs
    {
        internal static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.json");
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string GetString(string key) { return Values.TryGetValue(key, out var v) ? v : ""; }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text) { this.text = text; }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the program; null when it is missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Any type but TextAsset gives null here, while Unity loads every asset kind from
            // Resources.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Log: " + message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Social
    {
        /// <summary>
        /// Prints one line instead of opening the platform's achievements view as Unity does.
        /// </summary>
        public static void ShowAchievementsUI() { Console.WriteLine("Social: the Game Center achievements UI would open"); }
    }
}
