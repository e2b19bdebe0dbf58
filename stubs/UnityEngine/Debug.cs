// Stand-in for the Unity engine: Debug, Application, Time and their enums, written from this
// project's calls.
using System;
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

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Send(message, LogType.Log);
        }

        /// <summary>
        /// This stub ignores the context here and in the overloads below; Unity uses it to
        /// highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Send(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Send(message, LogType.Warning);
        }

        public static void LogWarning(object message, Object context)
        {
            Send(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Send(message, LogType.Error);
        }

        public static void LogError(object message, Object context)
        {
            Send(message, LogType.Error);
        }

        public static void LogAssertion(object message)
        {
            Send(message, LogType.Assert);
        }

        public static void LogAssertion(object message, Object context)
        {
            Send(message, LogType.Assert);
        }

        private static void Send(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            // Skips this method and the public one, so the trace starts at the caller.
            string stackTrace = new StackTrace(2, true).ToString();

            Console.WriteLine(text);
            Application.RaiseLogMessageReceived(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string _persistentDataPath;

        /// <summary>
        /// A writable folder, by default one under the system temp folder; the host may set it.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
                }

                return _persistentDataPath;
            }
            // Unity's persistentDataPath is read-only; this stub lets the host set it.
            set
            {
                Directory.CreateDirectory(value);
                _persistentDataPath = value;
            }
        }

        /// <summary>
        /// The current directory's Assets folder, as in a Unity project.
        /// </summary>
        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        internal static void RaiseLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}
