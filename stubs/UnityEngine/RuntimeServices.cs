// Stand-in for the Unity engine: Time, Application, SystemInfo, PlayerPrefs, Debug, JsonUtility,
// Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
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

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        internal static string s_persistentDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string temporaryCachePath
        {
            get { var p = Path.Combine(s_persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>Ends the host's frame loop.</summary>
        public static void Quit() { Engine.s_quit = true; }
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

    /// <summary>Key/value settings kept in playerprefs.json in the data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonNode> s_values = new Dictionary<string, JsonNode>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            s_values = new Dictionary<string, JsonNode>();
            if (!File.Exists(FilePath)) return;
            var obj = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
            if (obj != null) foreach (var kv in obj) s_values[kv.Key] = kv.Value?.DeepClone();
        }

        public static void Save()
        {
            var obj = new JsonObject();
            foreach (var kv in s_values) obj[kv.Key] = kv.Value?.DeepClone();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, obj.ToJsonString());
        }

        // each value is stored as {"int": n} / {"float": f} / {"string": s}
        static void Set(string key, string kind, JsonNode v) { s_values[key] = new JsonObject { [kind] = v }; Save(); }
        static JsonNode Get(string key, string kind)
        {
            JsonNode n;
            return s_values.TryGetValue(key, out n) && n is JsonObject o && o.ContainsKey(kind) ? o[kind] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value); }
        public static void SetFloat(string key, float value) { Set(key, "float", value); }
        public static void SetString(string key, string value) { Set(key, "string", value); }
        public static int GetInt(string key, int defaultValue = 0) { var n = Get(key, "int"); return n != null ? n.GetValue<int>() : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { var n = Get(key, "float"); return n != null ? n.GetValue<float>() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { var n = Get(key, "string"); return n != null ? n.GetValue<string>() : defaultValue; }
        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }
        public static void DeleteAll() { s_values.Clear(); Save(); }
    }

    /// <summary>Log messages go to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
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
            return JsonSerializer.Deserialize<T>(json, s_options);
        }
    }

    public static class Resources
    {
        /// <summary>The prefab registered under path (built once), or null.</summary>
        public static Object Load(string path) { return Engine.LoadPrefab(path); }
        public static T Load<T>(string path) where T : Object
        {
            var go = Engine.LoadPrefab(path);
            if (go == null) return null;
            if (go is T) return (T)(Object)go;
            return go.GetComponent<T>();
        }
    }
}
