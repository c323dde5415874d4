using UnityEngine;

[System.Serializable]
public class FairyPreset
{
	public int 					fairyId 				= 0;
	public string				nameTK					= string.Empty;
	public string				descriptionTK			= string.Empty;
	public string				detailTK				= string.Empty;
	public string 				iconTextureSpriteName;
	public GameObject 			fairyPrefab 			= null;
	public AnimatorOverrideController 	animationController = null;
	public float				animationIdleSpeed 		= 1f;
	public float				value1					= 0f;
	public float				value2					= 0f;
	/// <summary>
	/// value1 and value2 have meanings set by the code that reads them; both default to zero.
	/// </summary>
	public FairyRank			fairyRank				= FairyRank.B;
}
