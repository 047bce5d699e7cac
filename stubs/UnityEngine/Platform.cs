// Stand-in for the Unity engine: Application, Debug (console and logMessageReceived), Screen, Handheld,
// Resources (a registry the host fills), PlayerPrefs (in memory) and the script attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum StackTraceLogType
    {
        None,
        ScriptOnly,
        Full
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Handlers run on whichever thread logged, whereas Unity invokes logMessageReceived only
        /// on the main thread and uses logMessageReceivedThreaded for other threads.
        /// </summary>
        public static event LogCallback logMessageReceived;

        private static readonly Dictionary<LogType, StackTraceLogType> stackTraceTypes = new Dictionary<LogType, StackTraceLogType>();
        /// <summary>
        /// Each process gets a new folder with a random name, so persistentDataPath keeps nothing
        /// between runs, unlike Unity, where the path stays the same for an application across
        /// launches.
        /// </summary>
        private static readonly Lazy<string> dataRoot = new Lazy<string>(() =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dalritro-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N"))).FullName);

        /// <summary>
        /// Always false in this stub, whereas in Unity it is true when the game runs inside the
        /// Editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>Folders under a temporary folder made once per process.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(dataRoot.Value, "persistent")).FullName;
        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(dataRoot.Value, "cache")).FullName;

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
        {
            lock (stackTraceTypes)
            {
                stackTraceTypes[logType] = stackTraceType;
            }
        }

        internal static void Raise(string message, string explicitStackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            StackTraceLogType traceType;
            lock (stackTraceTypes)
            {
                traceType = stackTraceTypes.TryGetValue(type, out StackTraceLogType t) ? t : StackTraceLogType.ScriptOnly;
            }
            string trace = traceType == StackTraceLogType.None ? "" : explicitStackTrace ?? new StackTrace(3, false).ToString();
            handlers(message, trace, type);
        }
    }

    /// <summary>Writes to the console and raises Application.logMessageReceived on the calling thread, one message at a time.</summary>
    public static class Debug
    {
        private static readonly object sync = new object();

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (sync)
            {
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
                Application.Raise(text, stackTrace, type);
            }
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    /// <summary>Plain values a host may set; EngineLoop.Reset restores the defaults (1080x1920 portrait).</summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static bool fullScreen { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static ScreenOrientation orientation { get; set; }

        static Screen()
        {
            Reset();
        }

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            fullScreen = true;
            autorotateToPortrait = true;
            autorotateToPortraitUpsideDown = true;
            orientation = ScreenOrientation.Portrait;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// An empty body, so nothing happens, whereas Unity vibrates the device on handheld
        /// platforms.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    /// <summary>Loads what a host has registered under the path; null when nothing is.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>A registered game object becomes an asset (like a prefab): it leaves the scene and gets no Start or Update.</summary>
        public static void Register(string path, Object asset)
        {
            registry[path] = asset;
            if (asset is GameObject go)
            {
                MarkAsset(go);
            }
        }

        private static void MarkAsset(GameObject go)
        {
            go.asset = true;
            EngineLoop.objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.go);
            }
        }

        public static Object Load(string path)
        {
            return registry.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    /// <summary>An in-memory store, emptied by EngineLoop.Reset.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> store = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "")
        {
            return store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            store[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            store[key] = value;
        }

        /// <summary>
        /// Does nothing, and stored values vanish with the process, whereas Unity writes the
        /// preferences to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad
    }

    /// <summary>Marks a static method the engine calls at start-up; the host calls it.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad)
        {
            this.loadType = loadType;
        }
    }
}
