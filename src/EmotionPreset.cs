using UnityEngine;

[System.Serializable]
public class EmotionPreset 
{
	public int id 							= 0;
	public string hudIconSpriteName;
	/// <summary>
	/// Emotion id keys the lookup and must be unique.
	/// </summary>
	public GameObject gameplayPrefab		= null;
}
