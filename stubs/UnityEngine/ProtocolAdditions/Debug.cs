// Stand-in for Unity's UnityEngine.Debug (log to the console).
namespace UnityEngine
{
    public static partial class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
    }
}
