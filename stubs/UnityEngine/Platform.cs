// Stand-in for the game engine's platform services: Application (scene loading), Time, Input (pointer
// set by the host), Debug, PlayerPrefs (in memory, optionally kept in a text file), Social and
// AndroidJavaClass (no device here: calls are logged).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static int loadedLevel => Engine.loadedLevel;
        public static string loadedLevelName =>
            Engine.loadedLevel >= 0 && Engine.loadedLevel < Engine.scenes.Count ? Engine.scenes[Engine.loadedLevel].name : "";
        /// <summary>
        /// This stub only logs the address; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Write("OpenURL: " + url);
    }

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
        public static float time => (float)Engine.time;
        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = Math.Max(0, value);
        }
    }

    public static class Input
    {
        static bool nextDown, down, pressed, released;
        static Vector3 nextPos, pos;

        internal static void Set(bool isDown, Vector3 position) { nextDown = isDown; nextPos = position; }
        internal static void NextFrame()
        {
            pressed = nextDown && !down;
            released = !nextDown && down;
            down = nextDown;
            pos = nextPos;
        }
        internal static void Reset() { nextDown = down = pressed = released = false; nextPos = pos = Vector3.zero; }

        /// <summary>
        /// This stub tracks only button 0, so buttons 1 and 2 always read false; Unity reports
        /// them.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static Vector3 mousePosition => pos;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);

        /// <summary>Writes every value to the host's file, one "type key value" line each, when a file is named.</summary>
        public static void Save()
        {
            // With no file named, nothing outlives the process in this stub; Unity writes the
            // values to the platform's storage.
            if (string.IsNullOrEmpty(file)) return;
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                string type, text;
                switch (pair.Value)
                {
                    case int i: type = "i"; text = i.ToString(CultureInfo.InvariantCulture); break;
                    case float f: type = "f"; text = f.ToString("R", CultureInfo.InvariantCulture); break;
                    default: type = "s"; text = (string)pair.Value; break;
                }
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        internal static void LoadFile()
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            values.Clear();
            foreach (var line in File.ReadAllText(file, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i; break;
                    case "f": if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f; break;
                    case "s": values[key] = text; break;
                }
            }
        }

        internal static void ResetAll() { values.Clear(); file = null; }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default: sb.Append(c); break;
                }
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }

    public static class Social
    {
        /// <summary>
        /// Both only log here; Unity hands them to the active social platform.
        /// </summary>
        public static void ShowAchievementsUI() => Engine.Write("Social.ShowAchievementsUI: no platform signed in");
        public static void ShowLeaderboardUI() => Engine.Write("Social.ShowLeaderboardUI: no platform signed in");
    }

    /// <summary>A Java class on the Android side, which is not here: each static call is logged.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        /// <summary>
        /// No Java method runs in this stub: the call is only logged, with each argument cut to 40
        /// characters.
        /// </summary>
        public void CallStatic(string methodName, params object[] args)
        {
            var parts = new List<string>();
            foreach (var a in args ?? new object[0])
            {
                string s = a?.ToString() ?? "null";
                parts.Add(s.Length > 40 ? s.Substring(0, 40) + "...(" + s.Length + " chars)" : s);
            }
            Engine.Write("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", parts) + ")");
        }
        public void Dispose() { }
    }

    public static class LayerMask
    {
        /// <summary>
        /// This stub uses a fixed table of the built-in layers. Unity reads the project's layer
        /// settings, so names added there give their index there but -1 here.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}
