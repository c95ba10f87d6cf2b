// Stand-in for the engine's (UnityEngine) services: time, the console log, PlayerPrefs kept in a file,
// the Resources folder beside the program and the Application (the stand-in phone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Time, Debug, PlayerPrefs, Resources and Application for a desktop host.
    /// PlayerPrefs writes its JSON file on every change, unlike Unity, which writes on
    /// PlayerPrefs.Save or on quit.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        /// <summary>
        /// Gives the frame time, unlike Unity, where fixedDeltaTime is the fixed-step interval,
        /// 0.02 seconds by default.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float time => Engine.Now;
    }

    public interface ILogger
    {
        void Log(string tag, object message);
    }

    public static class Debug
    {
        /// <summary>Every line written, for hosts and tests to read; Echo also prints it.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool Echo = true;
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => Write(message?.ToString());
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) =>
            Write($"{e.GetType().Name}: {e.Message.Split('\n')[0].Trim()}\n{string.Join("\n", (e.StackTrace ?? "").Split('\n').Take(2))}");

        static void Write(string line)
        {
            lock (Lines) Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        class Logger : ILogger
        {
            public void Log(string tag, object message) => Write(tag + ": " + message);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values()
        {
            string path = Phone.PrefsFile;
            if (values == null || loadedFrom != path)
            {
                values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                loadedFrom = path;
            }
            return values;
        }

        static void Save() => File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));

        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue) => Values().TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetString(string key, string value) { Values()[key] = value; Save(); }
        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void DeleteAll() { Values().Clear(); Save(); }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/&lt;path&gt;.* beside the program; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                if (typeof(T) == typeof(TextAsset)) return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
            return null;
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static NetworkReachability internetReachability =>
            Phone.NetworkUp() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>Ends the host: it stops its loop once the frame is done.</summary>
        public static void Quit()
        {
            Debug.Log("[app] Application.Quit");
            Engine.QuitRequested = true;
        }
    }
}
