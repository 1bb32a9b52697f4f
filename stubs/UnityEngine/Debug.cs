// Stand-in for UnityEngine.Debug (Unity core), headless: lines go to Headless.Log.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Headless.AddLog(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            // Unity marks the log type; here the text gets a prefix.
            Headless.AddLog("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Headless.AddLog("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Headless.Exceptions.Add(exception);
            Headless.AddLog("Exception: " + exception.GetType().Name + ": " + exception.Message);
        }
    }
}
