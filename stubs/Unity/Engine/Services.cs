// Stand-in for Unity's engine services: Time (advanced only by the frame loop), Debug (to the console, and raised on
// Application.logMessageReceived), Application, Screen, SystemInfo, Input (no keyboard or touches here) and
// the enums that go with them.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            // deltaTime always equals the raw step here, while Unity multiplies it by
            // Time.timeScale.
            deltaTime = step;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, Text(message), null);
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message), null);
        public static void LogError(object message) => Write(LogType.Error, Text(message), null);

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            // The context argument is ignored here, while Unity uses it to attach the message to
            // that object in the Editor console.
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string condition, string stackTrace)
        {
            string trace = stackTrace ?? (type == LogType.Log ? "" : Environment.StackTrace);
            if (type == LogType.Log)
            {
                Console.Out.WriteLine(condition);
            }
            else
            {
                Console.Error.WriteLine("[" + type + "] " + condition + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));
            }
            Application.RaiseLog(condition, trace, type);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        [ThreadStatic] private static bool inLogHandler;

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This is always 1.0 here, while Unity returns the version set in the project's Player
        /// Settings.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        // The host (or a test) may set it to play without a network.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The setting WELBELIX_DATA_PATH, else a "WelbeLix" folder under the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("WELBELIX_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelbeLix");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // There is no browser here: the address is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null || inLogHandler)
            {
                return;
            }
            inLogHandler = true;
            try
            {
                foreach (Delegate d in handler.GetInvocationList())
                {
                    try
                    {
                        ((LogCallback)d)(condition, stackTrace, type);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("[Exception] in a log handler: " + e);
                    }
                }
            }
            finally
            {
                inLogHandler = false;
            }
        }
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public enum DeviceOrientation
    {
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is always PC here, while Unity reports the model of the device it runs on.
        /// </summary>
        public static string deviceModel => "PC";

        // Stable for one machine and one data folder, as a device's id is.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum KeyCode
    {
        E = 101,
        Q = 113,
        R = 114,
        T = 116,
        W = 119,
        Y = 121
    }

    // No keyboard, mouse or touch screen reaches the engine here: the player's commands press UI objects directly.
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) => false;
    }
}
