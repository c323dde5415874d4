using UnityEngine;

[System.Serializable]
public class TalentPreset 
{
	[System.Serializable]
	public class LevelSetting
	{
		public float value1		= 0f;
		public float value2		= 0f;
	}

	public int id								= 0;
	public Data.Talent.Type type;
	public string nameTK;
	public string descriptionTK;
	/// <summary>
	/// Zero appears to mean no linked talent; the same holds for the required talent id.
	/// </summary>
	public int childernTalentId					= 0;
	public int maxLevel							= 0;
	public int typeRequirePoint					= 0;
	public int talentRequireId					= 0;
	public int talentRequireLevel				= 0;
	public int row								= 0;
	public int col								= 0;
	public Color typeColor;
	public string iconTextureSpriteName;

	/// <summary>
	/// Entries per level; maxLevel is stored separately and is not tied to the array length.
	/// </summary>
	public LevelSetting[] levelSettings			= new LevelSetting[0];
}
