/*
 * The game's logger: every message carries one of the groups named in LoggerGroups and goes out
 * through UnityEngine.Debug, the group in brackets before the text.
 */
using UnityEngine;

public static class Logger
{
    public static void Log(string message, string group)
    {
        Debug.Log(Format(message, group));
    }

    public static void LogFormat(string format, string group, params object[] args)
    {
        Log(string.Format(format, args), group);
    }

    public static void LogError(string message, string group)
    {
        Debug.LogError(Format(message, group));
    }

    public static void LogErrorFormat(string format, string group, params object[] args)
    {
        LogError(string.Format(format, args), group);
    }

    static string Format(string message, string group)
    {
        return "[" + group + "] " + message;
    }
}
