/*
 * Collects title/detail pairs and renders them one per line for the home panel's info box. By
 * default it prefills engine and user details; passing customize as true starts the list empty for
 * the caller to fill with Add.
 */
using UnityEngine;
using System.Collections.Generic;
public class DebuggerInformationdList {
	
	List<Infomation> informations = new List<Infomation>();
	public DebuggerInformationdList (bool customize = false)
	{
		if (!customize)
		{
			Add("Platform", Application.platform);
			Add("Runtime", Time.realtimeSinceStartup);
			// Shows the step and its rate; 0.02 gives "0.02 (50/s)".
			Add("Fixed Update", Time.fixedDeltaTime + " (" + (1/Time.fixedDeltaTime) + "/s)");
			Add("Maximum DeltaTime", Time.maximumDeltaTime);
			if (Game.runtimeData.user != null)
				Add("UID", Game.runtimeData.user.searchKey);
		}
	}
	
	public void Add (object title, object info)
	{
		informations.Add(new Infomation( title, info));
	}
	
	public string ToString ()
	{
		if (informations == null) { return string.Empty; }
		
		List<string> tempInfos = new List<string>();
		
		informations.ForEach(delegate(Infomation info) {
			tempInfos.Add(info.name + ": " + info.detail);
		});
		
		return string.Join("\n", tempInfos.ToArray());
	}
	
	public class Infomation {
		public string name;
		public string detail;
		
		public Infomation (object name, object detail)
		{
			// Both values become strings at construction, so a null title or info throws here.
			this.name = name.ToString();
			this.detail = detail.ToString();
		}
	}
}
