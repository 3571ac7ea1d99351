// A plain stand-in for Unity's platform services (not Unity's code): Debug, Screen, Input, Application,
// SystemLanguage, RuntimePlatform, PlayerPrefs (kept in PlayerPrefs.json in the current directory), the
// serialization attributes, and AndroidJavaClass/AndroidJavaObject (no Android device here: they throw).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Prints a line for each log call.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Host.PrintException(exception); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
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

        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get; internal set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    }

    /// <summary>The application: its platform, identifier and the system language read from LANG.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string identifier { get { return "com.freegame.idlecarcrusher"; } }

        public static bool isEditor { get { return false; } }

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

        public static void Quit() { Console.WriteLine("Application.Quit"); }
    }

    /// <summary>Saved values, kept in PlayerPrefs.json in the current directory (read at first use, written on each change).</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, JsonElement> _mValues;

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_mValues == null)
                {
                    _mValues = new Dictionary<string, JsonElement>();
                    if (File.Exists(FileName))
                        _mValues = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName)) ?? _mValues;
                }
                return _mValues;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            if (!Values.TryGetValue(key, out JsonElement v)) return defaultValue;
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            File.WriteAllText(FileName, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    // ---------------------------------------------------------------- attributes (they only mark fields here)

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    /// <summary>AddComponent adds the named components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    // ---------------------------------------------------------------- Android bridge: no device here

    /// <summary>There is no Android device here: making one throws.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new InvalidOperationException("AndroidJavaObject " + className + ": no Android device here");
        }

        public void Call(string methodName, params object[] args) { throw NoDevice(methodName); }
        public T Call<T>(string methodName, params object[] args) { throw NoDevice(methodName); }
        public void CallStatic(string methodName, params object[] args) { throw NoDevice(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoDevice(methodName); }
        public T Get<T>(string fieldName) { throw NoDevice(fieldName); }
        public T GetStatic<T>(string fieldName) { throw NoDevice(fieldName); }
        public void Dispose() { }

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
