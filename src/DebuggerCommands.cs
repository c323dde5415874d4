/*
 * Draws the preset commands panel. Create attaches it to a new child object under the Debugger,
 * and OnGUI then renders the header and a scrolling grid of the DebuggerCommandList buttons.
 * Clicking a command dismisses the panel and then invokes its action.
 */
using UnityEngine;
using System;

public class DebuggerCommands : DebuggerInterface {
	int buttonCounts = 0;
	
	DebuggerCommandList commandList = new DebuggerCommandList();
	public class Button {
		public string name;
		public System.Action action;
		
		Button ()
		{
			
		}
		
		public Button (string name, System.Action action)
		{
			this.name = name;
			this.action = action;
		}
	}
	string inputText = string.Empty;
	Vector2 contentScrollPosition = Vector2.zero;
	
	public static DebuggerCommands Create (Debugger debugger)
	{
		GameObject gameObject = new GameObject();
		gameObject.transform.parent = debugger.transform;
		DebuggerCommands _instance = gameObject.AddComponent<DebuggerCommands>();
		_instance.debugger = debugger;
		return _instance;
	}
	
	void OnGUI ()
	{
		// Drawing is skipped while a child panel is open, so only the topmost panel renders.
		if (debugger != null && childenInterface == null)
		{
			debugger.layout.UpdateScale();
			GUI.skin = debugger.skin;
			DrawBackground();
			DrawHeaderPanel();
		}
	}
	
	void DrawHeaderPanel ()
	{
		GUI.Box(GetLayout().headerBottomRect, string.Empty, GetStyle("headerBottom"));
		GUI.Box(GetLayout().headerRect, string.Empty, GetStyle("header"));
		
		if (GUI.Button(GetLayout().headerCloseButtonRect, string.Empty, GetStyle("headerCloseButton")))
		{
			Dismiss();		
		}
				
		GUI.Box(GetLayout().headerCommandBarRect, "Preset Commands", GetStyle("headerTitleBox"));
				
		// Strokes
		GetLayout().DrawStroke(GetLayout().headerRect.height, 0, GetLayout().headerRect.height);
		
		GUILayout.BeginArea(GetLayout().contentRect);
			contentScrollPosition = GUILayout.BeginScrollView(contentScrollPosition, false, true);
			// Reset on every OnGUI pass so the three-per-row grid starts fresh each time the
			// layout is rebuilt.
			buttonCounts = 0;
			GUILayout.BeginHorizontal();
			commandList.buttons.ForEach(delegate(Button button)
				{
					AddCommandButton(button);
				});
			GUILayout.EndHorizontal();
			GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
	
	void AddCommandButton (Button button)
	{
		// Closes the current row before the fourth, seventh and later buttons; five buttons give a
		// row of three and a row of two.
		if (buttonCounts % 3 == 0 && buttonCounts != 0)
		{
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
		}
		buttonCounts++;
		if (GUILayout.Button(button.name, GetStyle("commandButton")))
		{
			Dismiss();
			button.action();
		}
	}
}
