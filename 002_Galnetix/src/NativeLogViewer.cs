/*
 * Declares log record types, GUI styles and a show flag for a log viewer. It also provides a
 * static bridge that turns Unity's log messages into an observable stream.
 */
using UnityEngine;
using System;

using UniRx;
using UniRx.Triggers;

public class NativeLogViewer : MonoBehaviour
{

    public class LogCallback
    {
        public string Condition;
        public string StackTrace;
        public LogType LogType;
        public float term;
        public long wholeMemoryDelta;
        public long monoMemoryDelta;
    }

    public class LogLine
    {
        public LogType logType;
        public string text;
        public float term;
        public long wholeMemoryDelta;
        public long monoMemoryDelta;
    }

    public const int foneSize = 10;
    public bool asShowLogger;
    private FpsCounter _fpsCounter;
    /// <summary>
    /// Each subscription adds a handler to Application.logMessageReceived, and disposing the
    /// subscription removes it. Every message becomes a LogCallback holding the condition, stack
    /// trace and type, with term and the memory deltas left at zero.
    /// </summary>
    public static IObservable<LogCallback> LogCallbackAsObservable()
    {
        return Observable.FromEvent<Application.LogCallback, LogCallback>(h => (condition, stackTrace, type) => h(new LogCallback() { Condition = condition, StackTrace = stackTrace, LogType = type }), h => Application.logMessageReceived += h, h => Application.logMessageReceived -= h);
    }
    public GUIStyle horizontalScrollStyle = new GUIStyle();
    public GUIStyle verticalScrollStyle = new GUIStyle();
    public GUIStyle style = new GUIStyle();
    public GUIStyle styleWarning = new GUIStyle();
    public GUIStyle styleError = new GUIStyle();

    public void Start()
    {
   
    }

    void OnGUI()
    {
    }
}
