/*
 * Collects Unity log messages while enabled and shows them in a draggable IMGUI window when shown.
 * OnLogMessage stores entries in _logs, merging repeats into a count. WindowCallback lists them
 * colored by severity and filtered by the chosen LogFilter, with Clear, filter and Hide controls.
 * Show, Hide and Clear can be called from outside, as GUIConsoleButton does.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIConsole : MonoBehaviour
{

    List<Log> _logs = new List<Log>();
    Vector2 _scrollPosition;
    bool _show = false;
    bool _collapse;

    LogFilter _filter;

    [SerializeField]
    Rect _windowRect = new Rect(0, 0, 400, 320);

	void OnEnable()
	{
		// Every enable restarts with collapsing on and the All filter; the subscription below is
		// removed in OnDisable so the handler is not left attached.
		this._collapse = true;
		this._filter = GUIConsole.LogFilter.All;
		Application.logMessageReceived += OnLogMessage;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= OnLogMessage;
	}

	void OnLogMessage(string message, string stackTrace, LogType type)
    {
        if (_collapse)
        {
            // A linear search per message; a match needs equal text and stack trace, the log type
            // is not compared, and the first match takes the count.
            Log log = _logs.Find(s => s.message == message && s.stackTrace == stackTrace);

            if (log == null)
            {
                log = new Log(message, stackTrace, type);
                _logs.Add(log);
            }
            else
            {
                log.count++;
            }
        }
        else
        {
            _logs.Add(new Log(message, stackTrace, type));
        }
    }

    void OnGUI()
    {
        if (!_show)
            return;

        // The returned rect is stored so the window keeps its position after being dragged.
        _windowRect = GUILayout.Window((int) Window.Console, _windowRect, WindowCallback, "Debug.Log");
    }

    public void Show()
    {
        this._show = true;

    }


    public void Hide()
    {
        this._show = false;

    }

    public bool isShow
    {
        get { return this._show; }
    }

    public void Clear()
    {
        this._logs.Clear();

    }

    void WindowCallback(int windowId)
    {
        GUILayout.BeginVertical();

        // Scroll
        _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, false, true);

        foreach (Log log in this._logs)
        {
            // Assert entries map to the Error filter in GetFilter, yet the switch below draws them
            // in the warning color.
            if (_filter == LogFilter.All || _filter == log.logType.GetFilter())
            {
                var originalColor = GUI.contentColor;

                switch (log.logType)
                {
                    case LogType.Error:
                    case LogType.Exception:
                        GUI.contentColor = LogFilter.Error.GetContentColor();
                        break;
                    case LogType.Assert:
                    case LogType.Warning:
                        GUI.contentColor = LogFilter.Warning.GetContentColor();
                        break;
                    case LogType.Log:
                        GUI.contentColor = LogFilter.Log.GetContentColor();
                        break;
                    default:
                        GUI.contentColor = Color.white;
                        break;

                }

                GUILayout.Label(log.ToString());

                // Restoring the color keeps one entry's tint from carrying over to the next label
                // and to the buttons.
                GUI.contentColor = originalColor;
            }
        }

        GUILayout.EndScrollView();

        // Filter
        GUILayout.BeginHorizontal();
        {
			if (GUILayout.Button("Clear", GUILayout.Height(40)))
				this.Clear();

            // The toggle for the current filter returns true every frame and just reassigns it;
            // clicking another sets the new value, and later toggles compare against the updated
            // filter, so one filter stays selected.
            if (GUILayout.Toggle(_filter == LogFilter.All, "All", GUILayout.Height(40)))
            {
                _filter = GUIConsole.LogFilter.All;
            }

            if (GUILayout.Toggle(_filter == LogFilter.Log, "Log", GUILayout.Height(40)))
            {
                _filter = GUIConsole.LogFilter.Log;
            }

            if (GUILayout.Toggle(_filter == LogFilter.Warning, "Warning", GUILayout.Height(40)))
            {
                _filter = GUIConsole.LogFilter.Warning;
            }

            if (GUILayout.Toggle(_filter == LogFilter.Error, "Error", GUILayout.Height(40)))
            {
                _filter = GUIConsole.LogFilter.Error;
            }

            
        }
		GUILayout.EndHorizontal();


		GUILayout.BeginHorizontal();{
			if (GUILayout.Button("Hide", GUILayout.Height(40)))
				this.Hide();
		}
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();

        // Dragging is handled only on events other than Layout.
        if (Event.current.type != EventType.Layout)
            GUI.DragWindow();
    }

    [System.Flags]
    enum Window
    {
        Console = 0x45990
    }

    /// <summary>
    /// One stored entry; count starts at 1 and rises for each collapsed repeat.
    /// </summary>
    class Log
    {

        public LogType logType;
        public string message;
        public string stackTrace;
        public int count;

        public Log(string message, string stackTrace, LogType type)
        {

            this.logType = type;
            this.message = message;
            this.stackTrace = stackTrace;
            this.count = 1;
        }

        public override string ToString()
        {
            // For example, a Warning seen three times shows as "[Warning:3] text" with its stack
            // trace on the next line.
            if (count == 1)
                return string.Format("[{0}] {1}\n{2}", logType, message, stackTrace);
            else
                return string.Format("[{0}:{3}] {1}\n{2}", logType, message, stackTrace, this.count);

        }
    }

    public enum LogFilter
    {
        /// <summary>
        /// Values start at 1; All passes every entry in WindowCallback rather than standing for a
        /// log type of its own.
        /// </summary>
        All =1,
        Log =2,
        Warning = 3,
        Error = 4,

    }



}

internal static class LogTypeExtension
{

    internal static GUIConsole.LogFilter GetFilter(this LogType self)
    {

        switch (self)
        {

            case LogType.Log:
                return GUIConsole.LogFilter.Log;
            case LogType.Warning:
                return GUIConsole.LogFilter.Warning;
            case LogType.Error:
            case LogType.Assert:
            case LogType.Exception:
                return GUIConsole.LogFilter.Error;
            default:
                // Types outside the listed cases show only under the All filter.
                return GUIConsole.LogFilter.All;

        }

    }
}

internal static class LogFilterExtension
{

    internal static Color GetContentColor(this GUIConsole.LogFilter self)
    {
        switch (self)
        {
            case GUIConsole.LogFilter.Error:
                return Color.red;

            case GUIConsole.LogFilter.Warning:
                return Color.yellow;

            case GUIConsole.LogFilter.Log:
                return Color.white;

            default:
                return Color.white;
        }

    }


}
