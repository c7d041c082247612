// Stand-in for Unity's Time, PlayerPrefs, Application, Screen and Input (not Unity's code).
// PlayerPrefs are kept in a plain text file, at UNITY_PLAYERPREFS or ./playerprefs.txt.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static double now;

        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string path { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt"; } }

        /// <summary>
        /// Read back from the file that the last Save wrote, one "key type value" line a key.
        /// </summary>
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(path)) return prefs;
                foreach (var line in File.ReadAllLines(path))
                {
                    var part = line.Split('\t', 3);
                    if (part[1] == "int") prefs[part[0]] = int.Parse(part[2], CultureInfo.InvariantCulture);
                    else if (part[1] == "float") prefs[part[0]] = float.Parse(part[2], CultureInfo.InvariantCulture);
                    else prefs[part[0]] = part[2];
                }
                return prefs;
            }
        }

        public static int GetInt(string key) { object v; return Prefs.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { object v; return Prefs.TryGetValue(key, out v) && v is float f ? f : 0f; }
        public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string s ? s : string.Empty; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, object>();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var p in Prefs)
            {
                string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
                lines.Add(p.Key + "\t" + type + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(path, lines);
        }
    }

    public enum SystemLanguage { English, Russian, Italian, Spanish, German, French, Japanese, Korean, ChineseTraditional, ChineseSimplified, Portuguese }

    public static class Application
    {
        /// <summary>
        /// Follows the current UI culture.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "it": return SystemLanguage.Italian;
                    case "es": return SystemLanguage.Spanish;
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "pt": return SystemLanguage.Portuguese;
                    case "zh":
                        for (var c = culture; c.Name != ""; c = c.Parent)
                            if (c.Name == "zh-Hant") return SystemLanguage.ChineseTraditional;
                        return SystemLanguage.ChineseSimplified;
                    default: return SystemLanguage.English;
                }
            }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Host hook: the touches of the frames to come.
        /// </summary>
        public static void SetTouches(params Touch[] frameTouches)
        {
            touches = frameTouches;
        }
    }
}
