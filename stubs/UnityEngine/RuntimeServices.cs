// Stand-in for the Unity engine: Time, Application, SystemInfo, PlayerPrefs, Debug, JsonUtility,
// Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameTime = 1f / 30f;
        internal static double s_time, s_fixedTime, s_unscaledTime;
        internal static bool s_inFixed;
        static float s_deltaTime;
        static float s_timeScale = 1f;

        internal static void Reset()
        {
            s_time = s_fixedTime = s_unscaledTime = 0; s_deltaTime = 0f; s_timeScale = 1f;
            fixedDeltaTime = 0.02f; frameCount = 0; s_inFixed = false;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            // Every frame advances scaled time by exactly 1/30 s times timeScale, unlike Unity,
            // which measures the real time each frame took; at timeScale 0.5, time moves about
            // 0.0167 s per frame.
            s_deltaTime = FrameTime * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += FrameTime;
        }

        public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return frameCount > 0 ? FrameTime : 0f; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>Simulated: advances by one frame's real time each frame, whatever timeScale is.</summary>
        public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }
        public static int frameCount { get; private set; }
    }

    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    // Numbered as the game's own table (LanguageData1._SystemLanguage1): its save keeps the number.
    public enum SystemLanguage { English = 10, Korean = 23 }

    public static class Application
    {
        internal static string s_persistentDataPath;

        /// <summary>
        /// platform always reports LinuxPlayer and systemLanguage always English, unlike Unity,
        /// which reports the machine the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string temporaryCachePath
        {
            get { var p = Path.Combine(s_persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>Ends the host's frame loop.</summary>
        public static void Quit() { Engine.s_quit = true; }
        /// <summary>
        /// OpenURL only prints "url " and the address to standard output, unlike Unity, which opens
        /// it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("url " + url); Console.Out.Flush(); }
    }

    public static class SystemInfo
    {
        /// <summary>A stable id made from the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    /// <summary>Key/value strings kept in playerprefs.json in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            s_values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Each SetString rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values));
        }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return s_values.TryGetValue(key, out v) ? v : defaultValue;
        }
    }

    /// <summary>Log messages go to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        // lines are drawn in the editor's scene view only: nothing to do here
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    /// <summary>JSON of public fields and [SerializeField] fields (no properties), as the engine writes it.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_options = MakeOptions();

        static JsonSerializerOptions MakeOptions()
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(ti =>
            {
                if (ti.Kind != JsonTypeInfoKind.Object) return;
                for (int i = ti.Properties.Count - 1; i >= 0; i--)
                {
                    var f = ti.Properties[i].AttributeProvider as FieldInfo;
                    if (f == null || f.IsDefined(typeof(NonSerializedAttribute), false)) ti.Properties.RemoveAt(i);
                }
                for (var t = ti.Type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(SerializeField), false)) continue;
                        var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        var field = f;
                        p.Get = o => field.GetValue(o);
                        p.Set = (o, v) => field.SetValue(o, v);
                        ti.Properties.Add(p);
                    }
            });
            return new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), s_options);
        }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            try { return JsonSerializer.Deserialize<T>(json, s_options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    public static class Resources
    {
        /// <summary>The prefab registered under path (built once), or null.</summary>
        public static Object Load(string path) { return Engine.LoadPrefab(path); }
    }
}
