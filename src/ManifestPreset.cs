using UnityEngine;
using System.Collections.Generic;

public class ManifestPreset : ScriptableObject
{
	public string name;
	public string[] permissions;
	public string applcationSection;
	public string applicationTag;
	public TextAsset manifestTemplate;
	
	/// <summary>
	/// Drops permissions differing only in letter case, keeping the first spelling seen.
	/// </summary>
	public string GetPermissionsTags()
	{
		List<string> addedPermissions = new List<string> ();
		foreach (string permission in permissions) {
			if (!addedPermissions.Exists (x => (x.ToLower () == permission.ToLower ()))) {
				addedPermissions.Add (permission);		
			}
		}
		
		string output = string.Empty;
		addedPermissions.ForEach (delegate(string addedPermission) {
			output += string.Format ("\n\t<uses-permission android:name=\"{0}\" />", addedPermission);		
		});
		
		return output;
	}
	public string Build()
	{
		// The template must use placeholders {0} permissions, {1} application section and {2}
		// application tag; literal braces in it must be doubled or formatting throws.
		string output = string.Format (manifestTemplate.text, GetPermissionsTags (), applcationSection, applicationTag);
		return output;
	}
}
