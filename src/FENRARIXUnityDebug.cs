using UnityEngine;

public class FENRARIXUnityDebug
{
    private enum LogLevel
    {
        Debug = 0,
        Release
    }

    static private LogLevel logLevel = LogLevel.Debug;

    public FENRARIXUnityDebug()
    {

    }

    public static void Log(string log)
    {
        #if UNITY_EDITOR
        Debug.Log(log);
        #endif
    }

    public static void LogInDevBuild(string log)
    {
        #if UNITY_EDITOR
        Debug.Log(log);
        #elif DEV_BUILD
        Debug.Log(log);
        #endif
    }

    public static void LogWithLevel(string log)
    {
        #if UNITY_EDITOR
        Debug.Log(log);
        #endif
    }

    public static void LogErrorWithLevel(string log)
    {
        #if UNITY_EDITOR
        Debug.LogError(log);
        #endif
    }

    public static void Log(string log, Color color)
    {
        #if UNITY_EDITOR
        Debug.Log(log);
        #endif
    }

    public static void LogInDevBuild(string log, Color color)
    {
        #if UNITY_EDITOR
        Debug.Log(log);
        #elif DEV_BUILD
        Debug.Log(log);
        #endif
    }

    public static string colorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }
}
