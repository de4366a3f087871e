// Stand-in for the Unity engine's static services (Time, Input, PlayerPrefs, Application, Debug,
// SceneManager), written from what the game's scripts and the start call. It is not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>These follow timeScale; the frame loop sets them.</summary>
        public static float deltaTime, time, timeSinceLevelLoad;
    }

    public enum KeyCode { Alpha0, Alpha9, Delete, P, T }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();

        /// <summary>The key is down on the next frame.</summary>
        public static void Press(KeyCode key) => next.Add(key);

        internal static void StartFrame()
        {
            down = next;
            next = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>
    /// Keeps its keys in a file, so they last from one start to the next. The PLAYERPREFS setting
    /// gives the file's path.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                {
                    foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')))
                    {
                        values[f[0]] = f[1] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : int.Parse(f[2]);
                    }
                }
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            Save();
        }

        static void Save() => File.WriteAllLines(path, values.Select(p =>
            p.Key + (p.Value is float f ? "\tf\t" + f.ToString(CultureInfo.InvariantCulture) : "\ti\t" + p.Value)));

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values().TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Values().ContainsKey(key);

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            Save();
        }
    }

    public static class Application
    {
        /// <summary>The player settings; the start sets them.</summary>
        public static string companyName = "", productName = "", bundleIdentifier = "";

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes in build order; each builds its objects into the open scene.</summary>
        public static Action[] sceneBuilders;

        /// <summary>Switches scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;
    }
}
