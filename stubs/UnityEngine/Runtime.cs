// Stands in for the Unity engine: Debug (to the console), Application, the script attributes.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Assert value (1) is missing from this stub, so no log written here carries that
    /// type.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0, BeforeSceneLoad = 1, AfterAssembliesLoaded = 2, BeforeSplashScreen = 3, SubsystemRegistration = 4
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    /// <summary>Writes to the console: logs to standard output, warnings and errors to standard error.</summary>
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, unlike Unity, which gives true only in development builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception?.StackTrace);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which pauses the editor here.
        /// </summary>
        public static void Break() { }

        internal static void Write(LogType type, object message, string stackTrace = null)
        {
            string text = message is Exception e ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null";
            TextWriter w = type == LogType.Log ? Console.Out : Console.Error;
            lock (w)
            {
                w.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
                if (type == LogType.Exception && stackTrace != null) w.WriteLine(stackTrace);
            }
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }

    /// <summary>
    /// The running player. Its folders: dataPath is the client's own folder (the parent of its Resources folder),
    /// persistentDataPath a writable folder (GALNETIX_PERSISTENT_DATA, else the user's local data folder).
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        public static bool isPlaying => true;
        /// <summary>
        /// A fixed value in this stub, unlike Unity, which reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A fixed value in this stub, unlike Unity, which reports the device's current
        /// reachability, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable in this stub, unlike Unity, where version is read-only and comes from the
        /// player settings.
        /// </summary>
        public static string version { get; set; } = "1.0.0";

        public static string dataPath => Path.GetDirectoryName(Resources.RootFolder);
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GALNETIX_PERSISTENT_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Galnetix");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Asks the host to stop: OnApplicationQuit is sent and Engine.QuitRequested set.</summary>
        public static void Quit()
        {
            Engine.Quit();
            Engine.QuitRequested = true;
        }

        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        [Obsolete] public static AsyncOperation LoadLevelAsync(string levelName) => SceneManagement.SceneManager.LoadSceneAsync(levelName);

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
        internal static void RaiseQuitting() => quitting?.Invoke();
    }

    /// <summary>Memory figures from the .NET runtime's garbage collector.</summary>
    public static class Profiler
    {
        public static long GetMonoHeapSize() => GC.GetGCMemoryInfo().HeapSizeBytes;
        public static long GetTotalAllocatedMemory() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemory() => Environment.WorkingSet;
        public static long GetTotalUnusedReservedMemory() => Math.Max(0, Environment.WorkingSet - GC.GetTotalMemory(false));
        public static int GetRuntimeMemorySize(Object o) => 0;
    }

    /// <summary>The downloaded-bundle cache: WWW keeps none, so there is nothing to clean.</summary>
    public static class Caching
    {
        public static bool ready => true;
        public static bool CleanCache() => true;
    }

    // ---- attributes ----------------------------------------------------------------------------------------------

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    /// <summary>AddComponent adds the named components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here, so m_Type1 and m_Type2 stay null, unlike
        /// Unity, which also takes two or three required types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; set; }
        public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
    }
}
