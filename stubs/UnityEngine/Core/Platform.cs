// A plain stand-in for Unity's platform services (not Unity's code): Debug, Screen, Input, Application,
// SystemLanguage, RuntimePlatform, PlayerPrefs (kept in PlayerPrefs.json in the current directory), the
// attributes, and AndroidJavaClass/AndroidJavaObject (no Android device here: they throw).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Prints a line for each log call.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>A 1080 x 1920 portrait phone screen.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>Touches come from the host (a "tap" holds one touch while it is handled).</summary>
    public static class Input
    {
        public static int touchCount { get; internal set; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23,
        Russian = 30, ChineseSimplified = 40, ChineseTraditional = 41,
    }

    /// <summary>The application: its platform, identifier and the system language read from LANG.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string identifier { get { return "com.freegame.idlecarcrusher"; } }

        /// <summary>From the LANG variable's prefix (zh, en, ja, de, ko, fr, nl, ar, ru); English otherwise.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                string p = lang.Length >= 2 ? lang.Substring(0, 2) : lang;
                switch (p)
                {
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "ja": return SystemLanguage.Japanese;
                    case "de": return SystemLanguage.German;
                    case "ko": return SystemLanguage.Korean;
                    case "fr": return SystemLanguage.French;
                    case "nl": return SystemLanguage.Dutch;
                    case "ar": return SystemLanguage.Arabic;
                    case "ru": return SystemLanguage.Russian;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>Saved strings, kept in PlayerPrefs.json in the current directory (read at first use, written on each change).</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, string> _mValues;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_mValues == null)
                    _mValues = File.Exists(FileName)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
                        : new Dictionary<string, string>();
                return _mValues;
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            File.WriteAllText(FileName, JsonSerializer.Serialize(Values, options));
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }
    }

    // ---------------------------------------------------------------- attributes (they only mark fields here)

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    // ---------------------------------------------------------------- Android bridge: no device here

    /// <summary>There is no Android device here: making one throws.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new InvalidOperationException("AndroidJavaObject " + className + ": no Android device here");
        }

        public T Call<T>(string methodName, params object[] args) { throw NoDevice(methodName); }
        public T Get<T>(string fieldName) { throw NoDevice(fieldName); }
        public T GetStatic<T>(string fieldName) { throw NoDevice(fieldName); }

        private static Exception NoDevice(string member)
        {
            return new InvalidOperationException("Android call " + member + ": no Android device here");
        }
    }

    /// <summary>There is no Android device here: making one throws.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
