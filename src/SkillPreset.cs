using UnityEngine;

[System.Serializable]
public class SkillPreset
{
	/// <summary>
	/// Keys the skill lookup, so each character has at most one skill.
	/// </summary>
	public CharacterId characterId;
	public string 		nameTK						= string.Empty;
	public string		descriptionTK				= string.Empty;
	public float		value1 = 0f;
	public float		value2 = 0f;
	public float		value3 = 0f;
	public string		iconSpriteName				= string.Empty;
	public GameObject 	firePrefab					= null;
}
