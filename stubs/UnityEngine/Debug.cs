// Stand-in for Unity's UnityEngine.Debug (the engine cannot run here): the console log.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            System.Console.Error.WriteLine("Error: " + message);
        }
    }
}
