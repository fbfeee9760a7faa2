using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game-wide logger: with isDebug on, messages go to the console and are appended to the debug
/// Text if one is set; with it off, nothing is written.
/// </summary>
public static class DEBUG
{
    private static Text text;
    private static bool isDebug;

    public static void Init(Text text, bool isDebug)
    {
        DEBUG.text = text;
        DEBUG.isDebug = isDebug;
    }

    public static void Log(string message)
    {
        if (isDebug)
        {
            Debug.Log(message);
            AppendText(message);
        }
    }

    public static void Log(string tag, string message)
    {
        Log(tag + ": " + message);
    }

    public static void LogError(string message)
    {
        if (isDebug)
        {
            Debug.LogError(message);
            AppendText(message);
        }
    }

    public static void LogError(string tag, string message)
    {
        LogError(tag + ": " + message);
    }

    public static void LogWarning(string message)
    {
        if (isDebug)
        {
            Debug.LogWarning(message);
            AppendText(message);
        }
    }

    public static void LogWarning(string tag, string message)
    {
        LogWarning(tag + ": " + message);
    }

    public static void ClearLog()
    {
        if (text != null)
        {
            text.text = string.Empty;
        }
    }

    private static void AppendText(string message)
    {
        if (text != null)
        {
            text.text += message + "\n";
        }
    }
}
