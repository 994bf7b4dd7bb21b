// Stand-in for the Unity engine (UnityEngine.Debug): one line a message on standard output, also handed to
// StandIn.LogReceived.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        private static void Write(string type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine("[" + type + "] " + text);
            StandIn.RaiseLog(type, text);
        }
    }
}
