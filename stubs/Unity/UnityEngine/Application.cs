// Stand-in for Unity's static services (UnityEngine: Application, Debug, Time, Input, Screen, QualitySettings,
// Handheld, JsonUtility) and its attributes, written here from the game's callers. The host sets what a device
// would tell (data folder, platform, network, screen); the device's own acts are logged.
using System;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Numbered 0 to 2 here, so as ints these differ from Unity's, where Error is 0, Log 3 and
    /// Exception 4.
    /// </summary>
    public enum LogType
    {
        Error,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static NetworkReachability? _internetReachability;

        public static string persistentDataPath { get; set; } = ".";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string productName { get; set; } = "Program";
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;

        // The machine's state unless the host sets it.
        public static NetworkReachability internetReachability
        {
            get
            {
                return _internetReachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            }
            set
            {
                _internetReachability = value;
            }
        }

        /// <summary>
        /// Only logs the address; Unity asks the device to open it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        internal static void Reset()
        {
            logMessageReceived = null;
            targetFrameRate = -1;
        }

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);

        private static void Write(object message, LogType type, string stackTrace = "")
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, stackTrace ?? "", type);
        }
    }

    public static class Time
    {
        private static double _time;
        private static double _unscaledTime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static double timeAsDouble => _time;
        public static double unscaledTimeAsDouble => _unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            _time = 0;
            timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            _unscaledTime = 0;
            frameCount = 0;
        }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            _unscaledTime += frameTime;
            deltaTime = frameTime * timeScale;
            _time += deltaTime;
        }
    }

    public static class Input
    {
        private static bool _tapPending;
        private static bool _tapped;

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// True only for button 0, in the frame after Host.Tap; Unity reads the real mouse and
        /// touches.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _tapped;

        internal static void Tap() => _tapPending = true;

        // Called at the start of Host.Frame's Update phase.
        internal static void BeginFrame()
        {
            _tapped = _tapPending;
            _tapPending = false;
        }

        internal static void Reset() => _tapPending = _tapped = false;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };
        private static readonly JsonSerializerOptions _prettyOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>
        /// System.Text.Json writes public fields and properties and skips private SerializeField
        /// fields; Unity's JsonUtility writes public and SerializeField fields and no properties.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _prettyOptions : _options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _options);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so nothing can add the required component as Unity does when the
        /// script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Assertions
{
    // Only the namespace is used by the scripts.
    public static class Assert { }
}

namespace UnityEngine.SceneManagement
{
    // Only the namespace is used by the scripts.
    public static class SceneManager { }
}
