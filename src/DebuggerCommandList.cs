/*
 * Builds the fixed list of preset buttons for the commands panel, each pairing a label with the
 * action run on click.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebuggerCommandList {
	public List<DebuggerCommands.Button> buttons = new List<DebuggerCommands.Button>();
	
	public DebuggerCommandList ()
	{
		AddButton("Restart Game", delegate() {
			// Reloads the scene at build index 1.
			Application.LoadLevel(1);
		});
		AddButton("Delete PP", delegate() {
			PPs.CleanAll();
		});
	}
	
	void AddButton (string name, System.Action action)
	{
		buttons.Add(new DebuggerCommands.Button(name, action));
	}
}
