/*
 * Draws the home panel that Debugger.TriggerConsole opens: a header with close, log-record and
 * commands buttons, an FPS readout and a box of runtime information. Opening a child panel stores
 * it in childenInterface, and this panel stops drawing until that field is cleared.
 */
using UnityEngine;
using System.IO;
using System;

public class DebuggerHome : DebuggerInterface {
	
	string inputText = string.Empty;
	Vector2 contentScrollPosition = Vector2.zero;
	
	public static DebuggerHome Create (Debugger debugger)
	{
		GameObject gameObject = new GameObject();
		gameObject.transform.parent = debugger.transform;
		DebuggerHome _instance = gameObject.AddComponent<DebuggerHome>();
		_instance.debugger = debugger;
		return _instance;
	}
	
	void OnGUI ()
	{
		if (debugger != null && childenInterface == null)
		{
			debugger.layout.UpdateScale();
			GUI.skin = debugger.skin;
			DrawBackground();
			DrawHeaderPanel();
		}
	}
	
	void DrawBackground ()
	{
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GetStyle("background"));
	}
	
	void DrawHeaderPanel ()
	{
		GUI.Box(GetLayout().headerBottomRect, string.Empty, GetStyle("headerBottom"));
		GUI.Box(GetLayout().headerRect, string.Empty, GetStyle("header"));
		
		if (GUI.Button(GetLayout().headerCloseButtonRect, string.Empty, GetStyle("headerCloseButton")))
		{
			Dismiss();		
		}
		if (GUI.Button(GetLayout().headerActionButton01Rect, string.Empty, GetStyle("headerLogRecordButton")))
		{
			childenInterface = DebuggerLogRecord.Create(debugger);
		}
		if (GUI.Button(GetLayout().headerActionButton02Rect, string.Empty, GetStyle("headerCommandsButton")))
		{
			childenInterface = DebuggerCommands.Create(debugger);
		}	
		
		
		GUI.Box(GetLayout().headerCommandBarRect, "Debug Console", GetStyle("headerTitleBox"));
		

		// Strokes
		GetLayout().DrawStroke(GetLayout().headerRect.height, 0, GetLayout().headerRect.height);
		// Vertical dividers at the left edge of each action button, spanning the header height.
		GetLayout().DrawStroke(GetLayout().headerActionButton01Rect.x, 0, GetLayout().headerRect.height);
		GetLayout().DrawStroke(GetLayout().headerActionButton02Rect.x, 0, GetLayout().headerRect.height);
		
		
		// FPS metter
		GUI.Box(GetLayout().fpsBoxRect, "FPS: " + debugger.currentFPS, GetStyle("fpsBox"));
		
		// Rebuilt on every OnGUI call so values such as runtime stay current; the box is sized
		// from the text's measured size in the infoBox style.
		string infoString = new DebuggerInformationdList().ToString();
		
		if (!string.IsNullOrEmpty(infoString))
		{
			GUI.Box(GetLayout().GetInfoBoxRect(GetStyle("infoBox").CalcSize(new GUIContent(infoString))),
					new GUIContent(infoString),
					GetStyle("infoBox"));
		}
	}
}
