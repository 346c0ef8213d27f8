// Stand-in for Unity's application services (engine stub): Application, Screen, Debug, Resources,
// PlayerPrefs (kept in a plain file) and the analytics service; every output is a printed line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get { return Engine.levelName; } }
        public static bool isWebPlayer { get { return false; } }

        // The load happens at the end of the frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static void LoadLevel(int index)
        {
            if (Engine.SceneName(index) == null) Debug.LogError("Level " + index + " couldn't be loaded because it is not in the build order.");
            else Engine.pendingLevel = Engine.SceneName(index);
        }

        // At the end of the frame the scripts get OnApplicationQuit, "[quit]" is printed and frames stop.
        public static void Quit() { EngineHost.QuitRequested = true; }

        public static void OpenURL(string url) { Engine.Print("[url] " + url); }
        public static void ExternalEval(string script) { }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1280, 720, false); }
        static Screen() { Reset(); }
    }

    public static class Debug
    {
        internal static string Text(object o) { return o == null ? "Null" : Convert.ToString(o, CultureInfo.InvariantCulture); }
        public static void Log(object message) { Engine.Print(Text(message)); }
        public static void LogWarning(object message) { Engine.Print("[warning] " + Text(message)); }
        public static void LogError(object message) { Engine.Print("[error] " + Text(message)); }
    }

    // Assets by name, registered by the host (EngineHost.AddResource).
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
    }

    // Typed values; a missing key or one of another type reads the default. With FilePath set they live
    // in that file: setting it loads the file, and Save and every Set write it.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static string FilePath
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (file == null || !File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    if (p[0] == "int" && int.TryParse(p[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[p[1]] = i;
                    else if (p[0] == "float" && float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[p[1]] = f;
                    else if (p[0] == "string") values[p[1]] = p[2];
                }
            }
        }

        internal static void Reset()
        {
            file = null;
            values.Clear();
        }

        static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + kv.Key + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace('\t', ' ').Replace('\n', ' ')));
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    // The analytics service stand-in prints each event: [analytics] NAME key1=value1, key2=value2
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = eventData == null ? "" : " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + Debug.Text(kv.Value)));
            Engine.Print("[analytics] " + customEventName + values);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Only here so that scripts importing the namespace compile; scenes load through Application.LoadLevel.
    public enum LoadSceneMode { Single, Additive }
}
