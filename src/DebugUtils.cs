using System;
using System.Collections.Generic;
using DaltaRa.Diagnostics;

/// <summary>
/// This is a custom class to wrap all debug logging functionality.
/// There is additional hooks to allow us to intercept and redirect debug logging to various areas.
/// </summary>
public class DebugUtils
{
    #region Members
    public class DebugEventArgs : EventArgs
    {
        public DebugEventArgs(string message, bool fromUnityRuntime)
        {
            this.Message = message;
            this.IsFromUnityRuntime = fromUnityRuntime;
        }

        public String Message { get; private set; }
        public bool IsFromUnityRuntime { get; private set; }
    }

    private static Queue<string> timeStr = new Queue<string>(20);
    private static Queue<float> times = new Queue<float>(20);
    #endregion

    #region Events
    /// <summary>
    /// Listen to this event to intercept logs
    /// </summary>
    public static event EventHandler<DebugEventArgs> LoggedMessage;
    public static event EventHandler<DebugEventArgs> LoggedWarning;
    public static event EventHandler<DebugEventArgs> LoggedError;
    #endregion

    #region static constructors
    static DebugUtils()
    {
        DaltaRa.Diagnostics.DebugUtils.WriteToLog += new UnityEngine.Application.LogCallback(ConsoleRedirect);
    }
    #endregion
    
    public static void RecordTime(string message)
    {
        timeStr.Enqueue(message);
        times.Enqueue(UnityEngine.Time.realtimeSinceStartup);
    }

    public static void PrintTimes()
    {
        float totalTime = 0f;
        float maxTime = 0f;
        string maxString = string.Empty;

        float startTime = times.Peek();
        float currentTime = startTime;
        float prevTime = startTime;
        float diff = 0f;
        string currStr = string.Empty;
        while (times.Count > 0)
        {
            currentTime = times.Dequeue();
            currStr = timeStr.Dequeue();
            diff = currentTime - prevTime;
            if (diff > maxTime)
            {
                maxTime = diff;
                maxString = currStr;
            }
            prevTime = currentTime;
        }
        totalTime = currentTime - startTime;
    }
    
    #region Logging methods

    /// <summary>
    /// Log general messages
    /// </summary>
    /// <param name="toTrace"></param>

    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    [System.Diagnostics.Conditional("FORCE_OUTPUT")]
    public static void Log(string toTrace)
    {
        OnLogMessage(toTrace, false);
    }

    /// <summary>
    /// Log anyothing that is concerning but does not crash the application.
    /// </summary>
    /// <param name="toTrace"></param>
    [System.Diagnostics.Conditional("DEBUG_BUILD")]
    [System.Diagnostics.Conditional("FORCE_OUTPUT")]
    public static void LogWarning(string toTrace)
    {
        OnLogWarning(toTrace, false);
    }

    /// <summary>
    ///  Log  anything that causes the game to crash or anything that I know of that could potentially cause the game to crash. 
    /// </summary>
    /// <param name="toTrace"></param>
    public static void LogError(string toTrace)
    {
        OnLogError(toTrace, false);
    }

    private static void ConsoleRedirect(string logString, string stackTrace, UnityEngine.LogType type)
    {
        switch (type)
        {
            case UnityEngine.LogType.Log:
                OnLogMessage(logString, true);
                break;
            case UnityEngine.LogType.Warning:
                OnLogWarning(logString, true);
                break;

            default:
                OnLogError(logString, true);
                break;

        }
    }


    private static void OnLogMessage(string toTrace, bool fromUnityRuntime)
    {
        if (LoggedMessage != null)
        {
            LoggedMessage(null, new DebugEventArgs(toTrace, fromUnityRuntime));
        }
    }

    private static void OnLogWarning(string toTrace, bool fromUnityRuntime)
    {
        if (LoggedWarning != null)
        {
            LoggedWarning(null, new DebugEventArgs(toTrace, fromUnityRuntime));
        }
    }

    private static void OnLogError(string toTrace, bool fromUnityRuntime)
    {
        if (LoggedError != null)
        {
            LoggedError(null, new DebugEventArgs(toTrace, fromUnityRuntime));
        }
    }


    #endregion
}
