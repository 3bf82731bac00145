// Stand-in for the Unity engine's Time, Debug and the script attributes the project uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Time
    {
        /// <summary>
        /// These are plain writable fields that the host advances, whereas in Unity deltaTime,
        /// unscaledDeltaTime, time and frameCount are read-only properties.
        /// </summary>
        public static float deltaTime, unscaledDeltaTime, time;
        public static int frameCount;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Keeps what is logged, so that the host's part can read it.</summary>
    public static partial class Debug
    {
        public static readonly List<KeyValuePair<LogType, string>> Messages = new List<KeyValuePair<LogType, string>>();
        public static void Log(object message) { Add(LogType.Log, message); }
        public static void LogWarning(object message) { Add(LogType.Warning, message); }
        public static void LogError(object message) { Add(LogType.Error, message); }
        public static void LogException(Exception e) { Add(LogType.Exception, e); }
        static void Add(LogType t, object m) { if (logger.logEnabled) Messages.Add(new KeyValuePair<LogType, string>(t, m == null ? "Null" : m.ToString())); }
        internal static void Clear() { Messages.Clear(); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public partial class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public partial class HideInInspector : Attribute { }
}
