// Stands in for Unity's UnityEngine.Debug: log lines go to Debug.writer (standard error unless the Player sets it).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static TextWriter writer = Console.Error;

        public static void Log(object message)
        {
            writer.WriteLine(message);
        }

        public static void LogError(object message)
        {
            writer.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            writer.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }
    }
}
