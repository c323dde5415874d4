/*
 * A debugger screen that lists captured log records filtered by group. Each OnGUI rescales the
 * skin, then draws the background, the header and the list. Header buttons close the screen or
 * pick a group. Picking a group clears the cached list, which is rebuilt from debugger.logRecords
 * in reverse order on the next access. Tapping a row's title or its stack toggles that record's
 * collapsed flag. LogRecord stores one message, its type and its creation time, and maps the type
 * to a group and to a colored rich-text line.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using System.Diagnostics;

public class DebuggerLogRecord : DebuggerInterface {

    /// <summary>
    /// NONE skips the content area and mark in DrawHeaderPanel, and ALL lists every record.
    /// </summary>
    public enum LogGroup {
        NONE,
        ALL,
        INFO,
        WARNING,
        ERROR
	}


    private LogGroup currentLogGroup = LogGroup.INFO;

    private float headerWeight = 1.5f;
    private float contentWeight = 10;



    private string markStyle = string.Empty;
    private string inputText = string.Empty;



    /// <summary>
    /// Reset on each DrawLogs and used only to alternate the two row styles.
    /// </summary>
    private int logCount;

    private Vector2 contentScrollPosition = Vector2.zero;



    /// <summary>
    /// Parents a new object under the debugger and sets the debugger field, which OnGUI needs in
    /// order to draw anything.
    /// </summary>
    public static DebuggerLogRecord Create(Debugger debugger) {
        GameObject obj = new GameObject();
        obj.transform.parent = debugger.transform;

        DebuggerLogRecord activity = obj.AddComponent<DebuggerLogRecord>();
        activity.debugger = debugger;
        return activity;
    }

    private float totalWeight {
        get {
            return headerWeight + contentWeight;
        }
    }

    /// <summary>
    /// UpdateScale runs before drawing on every GUI event, so style sizes track the current screen
    /// size.
    /// </summary>
    void OnGUI() {
        if (debugger != null) {
            debugger.layout.UpdateScale();
            GUI.skin = debugger.skin;

            DrawBackground();
            DrawHeaderPanel();
        }
    }

    private void DrawBackground() {
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GetStyle("background"));
    }

    private void DrawHeaderPanel() {
        GUI.Box(GetLayout().headerBottomRect, string.Empty, GetStyle("headerBottom"));
        GUI.Box(GetLayout().headerRect, string.Empty, GetStyle("header"));

        if (GUI.Button(GetLayout().headerCloseButtonRect, string.Empty, GetStyle("headerCloseButton"))) {
            Dismiss();
        }
        if (GUI.Button(GetLayout().headerActionButton01Rect, string.Empty, GetStyle("headerLogAllButton"))) {
            // Clearing the cache forces currentLogs to rebuild. The list is a copy, so records
            // added later appear only after a group button clears it again.
            _currentLogs = null;
			currentLogGroup = LogGroup.ALL;
		}
		if (GUI.Button(GetLayout().headerActionButton02Rect, string.Empty, GetStyle("headerLogErrorButton"))) {
            _currentLogs = null;
            currentLogGroup = LogGroup.ERROR;
        }
        if (GUI.Button(GetLayout().headerActionButton03Rect, string.Empty, GetStyle("headerLogWarningButton"))) {
            _currentLogs = null;
            currentLogGroup = LogGroup.WARNING;
        }
        if (GUI.Button(GetLayout().headerActionButton04Rect, string.Empty, GetStyle("headerLogInfoButton"))) {
			_currentLogs = null;
			currentLogGroup = LogGroup.INFO;
        }

        // Vertical strokes separate the close button and each action button from their neighbors.
        GetLayout().DrawStroke(GetLayout().headerRect.height, 0, GetLayout().headerRect.height);
        GetLayout().DrawStroke(GetLayout().headerActionButton01Rect.x, 0, GetLayout().headerRect.height);
        GetLayout().DrawStroke(GetLayout().headerActionButton02Rect.x, 0, GetLayout().headerRect.height);
        GetLayout().DrawStroke(GetLayout().headerActionButton03Rect.x, 0, GetLayout().headerRect.height);
        GetLayout().DrawStroke(GetLayout().headerActionButton04Rect.x, 0, GetLayout().headerRect.height);

        GUI.Button(GetLayout().headerCommandBarRect, "Activity Log", GetStyle("headerTitleBox"));

        if (currentLogGroup != LogGroup.NONE) {
            GUILayout.BeginArea(GetLayout().contentRect, GetStyle("contentArea"));
            // The vertical scrollbar is always shown, which matches the scrollbar allowance in the
            // layout widths.
            contentScrollPosition = GUILayout.BeginScrollView(contentScrollPosition, false, true);
            DrawLogs();
            GUILayout.EndScrollView();
            GUILayout.EndArea();

            GUI.Box(GetLayout().bottomMarkWithScroll, string.Empty, GetStyle(GetMarkStyleName(currentLogGroup)));
        }


    }

    /// <summary>
    /// ALL, ERROR and WARNING have their own marks. Every other value, including INFO and NONE,
    /// uses the info mark.
    /// </summary>
    private string GetMarkStyleName(LogGroup logGroug) {
        switch (logGroug) {
            case LogGroup.ALL:
                return "markLogAll";
            case LogGroup.ERROR:
                return "markLogError";
            case LogGroup.WARNING:
                return "markLogWarning";
            default:
                return "markLogInfo";
        }
    }

    private void DrawLogs() {
        logCount = 0;
        currentLogs.ForEach((log) => {
            if (logCount % 2 == 0) { GUILayout.BeginVertical(GetStyle("logRecord")); } else { GUILayout.BeginVertical(GetStyle("logRecordAlt")); }
            // Read before the buttons, so a toggle from a click changes which rows are drawn only
            // from the next pass.
            bool showStack = !log.collapsed && log.haveStackTrace;
            GUILayout.BeginHorizontal();
            // The mark is a square twice the title font size.
            GUILayout.Button(string.Empty, GetStyle(GetMarkStyleName(log.logGroup)), GUILayout.Width(GetStyle("logRecordTitle").fontSize * 2), GUILayout.Height(GetStyle("logRecordTitle").fontSize * 2));
            if (GUILayout.Button(log.ToString(), GetStyle("logRecordTitle"))) {
                log.collapsed = !log.collapsed;
            }
            GUILayout.EndHorizontal();
            if (showStack) {
                if (GUILayout.Button(log.stackTrace, GetStyle("logRecordStack"))) {
                    log.collapsed = !log.collapsed;
                }
            }
            GUILayout.EndVertical();
            logCount++;
        });
    }

    private List<LogRecord> _currentLogs;
    private List<LogRecord> currentLogs {
		get {
			if (_currentLogs == null) {
				_currentLogs = new List<LogRecord>();
                switch (currentLogGroup) {
                    case LogGroup.ALL:
                        _currentLogs = debugger.logRecords.Select(logRecord => logRecord).ToList();
                        break;
					case LogGroup.INFO:
						_currentLogs = debugger.logRecords.Where(logRecord => logRecord.type == LogType.Log).ToList();
                        break;
					case LogGroup.WARNING:
						_currentLogs = debugger.logRecords.Where(logRecord => logRecord.type == LogType.Warning).ToList();
                        break;
					case LogGroup.ERROR:
						// Exceptions count as errors. Types matched by no filter here, such as
						// Assert, appear only under ALL.
						_currentLogs = debugger.logRecords.Where(logRecord => logRecord.type == LogType.Error || logRecord.type == LogType.Exception).ToList();
                        break;
				}

                // Reversed so the last entry of debugger.logRecords is drawn first.
                _currentLogs.Reverse();
			}
			return _currentLogs;
		}
	}

}

public class LogRecord {
    private DateTime createTime;
	/// <summary>
	/// createTime is local time taken at construction, and it is shown in ToString.
	/// </summary>
	public LogRecord(string logString, string stackTrace, LogType type) {
        this.logString = logString;
        this.stackTrace = stackTrace;
        this.type = type;
        this.createTime = DateTime.Now;
    }
	private LogRecord() { }


    public string logString;
    public string stackTrace;
    public LogType type;

	/// <summary>
	/// Starts collapsed, so stack traces stay hidden until the row is tapped.
	/// </summary>
	public bool collapsed = true;


    /// <summary>
    /// Error and Exception both map to ERROR, and every type other than Warning falls to INFO.
    /// </summary>
    public DebuggerLogRecord.LogGroup logGroup {
        get {
            switch (this.type) {
                case LogType.Error:
                case LogType.Exception:
                    return DebuggerLogRecord.LogGroup.ERROR;
                case LogType.Warning:
                    return DebuggerLogRecord.LogGroup.WARNING;
                default:
                    return DebuggerLogRecord.LogGroup.INFO;
            }
        }
    }

    public bool haveStackTrace {
        get {
            return !string.IsNullOrEmpty(this.stackTrace);
        }
    }

    /// <summary>
    /// Formats as "[HH:mm:ss.ffff] message" inside a color tag for the type's message color. For
    /// example, a warning gives &lt;color=#ffe430&gt;[14:03:07.1234] text&lt;/color&gt;.
    /// </summary>
    public string ToString() {
        string colorDate = "#658d9e";
        string colorType = string.Empty;
        string colorMessage = string.Empty;

        string logTypeText = string.Empty;
        string logFormat = string.Empty;


        switch (this.type) {
            case LogType.Warning:
                logTypeText = "W";
                colorType = "#ffe430";
                colorMessage = "#ffe430";
                break;
            case LogType.Error:
                logTypeText = "E";
                colorType = "#ef5151";
                colorMessage = "#ef5151";
                break;
            case LogType.Exception:
                logTypeText = "EC";
                colorType = "#ef5151";
                colorMessage = "#ef5151";
                break;
            default:
                logTypeText = "L";
                colorType = "#dfdfdf";
                colorMessage = "#dfdfdf";
                break;
        }
        logFormat = "<color={4}>[{6}] {1}</color>";
        return string.Format(logFormat, logTypeText, logString, stackTrace, colorType, colorMessage, colorDate, createTime.ToString("HH:mm:ss.ffff"));
    }
	
}
