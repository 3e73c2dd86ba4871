// Stand-in for the Unity engine: Time, Input, Debug, Application, PlayerPrefs, Resources, LayerMask
// and the attributes the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One frame is one fixed step of 0.02 s.</summary>
        public const float Step = 0.02f;

        public static float timeScale { get; set; } = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime => Step;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            // Every frame adds exactly 0.02 s times timeScale, unlike Unity, where deltaTime is
            // the measured frame time; with timeScale 2 each frame adds 0.04 s to time.
            deltaTime = Step * timeScale;
            time += deltaTime;
            unscaledTime += Step;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>True during the frame that follows a key press.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Application.Write(message, LogType.Warning);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Application.Write(message, LogType.Error);
        public static void LogException(Exception exception) => Application.Write(exception, LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// Fixed at false here; in Unity this is true while running inside the Editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>
        /// Only raises quitting and the process keeps running, unlike Unity, where Quit closes the
        /// player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Write(object message, LogType type)
        {
            var text = message?.ToString() ?? "Null";
            var prefix = type == LogType.Log ? string.Empty : "[" + type.ToString().ToLowerInvariant() + "] ";
            Console.WriteLine(prefix + text);
            logMessageReceived?.Invoke(text, (message as Exception)?.StackTrace ?? string.Empty, type);
        }
    }

    /// <summary>Kept in a JSON file so it survives a restart: $PLAYERPREFS_FILE, else PlayerPrefs.json beside the program.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedPath;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string path && path.Length > 0
            ? path
            : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Store Current
        {
            get
            {
                var path = FilePath;
                if (path != loadedPath)
                {
                    loadedPath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Current.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Current.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Current.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Current.Ints.ContainsKey(key) || Current.Floats.ContainsKey(key) || Current.Strings.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(s => s.Ints[key] = value);
        public static void SetFloat(string key, float value) => Set(s => s.Floats[key] = value);
        public static void SetString(string key, string value) => Set(s => s.Strings[key] = value);
        public static void DeleteAll() => Set(s => { s.Ints.Clear(); s.Floats.Clear(); s.Strings.Clear(); });

        public static void Save() => File.WriteAllText(loadedPath ?? FilePath, JsonSerializer.Serialize(Current));

        static void Set(Action<Store> change)
        {
            change(Current);
            // Each change is written to the file at once, unlike Unity, which writes PlayerPrefs
            // to disk on Save or when the application quits.
            Save();
        }
    }

    /// <summary>Prefabs registered by the example; ScriptableObjects read from Resources/PATH.json beside the program.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out var asset) && typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    asset = Read(typeof(T), JsonDocument.Parse(File.ReadAllText(file)).RootElement);
                    asset.name = Path.GetFileName(path);
                    assets[path] = asset;
                }
            }
            return asset as T;
        }

        static ScriptableObject Read(Type type, JsonElement json)
        {
            var asset = ScriptableObject.CreateInstance(type);
            foreach (var property in json.EnumerateObject())
            {
                var field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null)
                {
                    continue;
                }
                field.SetValue(asset, typeof(ScriptableObject).IsAssignableFrom(field.FieldType)
                    ? Read(field.FieldType, property.Value)
                    : property.Value.Deserialize(field.FieldType, options));
            }
            return asset;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        /// <summary>Unity's built-in layers; a new name gets the next free number.</summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that is not a defined layer; this stub appends the name
            // instead, so the first unknown name gets 8, after the eight built-in slots.
            if (!names.Contains(layerName))
            {
                names.Add(layerName);
            }
            return names.IndexOf(layerName);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
