// Stand-in for UnityEngine.Debug: prints to the console.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        static readonly object s_lock = new object();

        /// <summary>
        /// Lines go to standard output here, not to Unity's console and log file.
        /// </summary>
        static void Write(string prefix, object message)
        {
            lock (s_lock)
                Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogException(Exception exception) { Write("[Exception] ", exception); }
    }
}
