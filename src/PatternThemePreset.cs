using UnityEngine;

[System.Serializable]
public class PatternThemePreset
{
	[System.Serializable]
	public class DecorationData
	{
		public StageDecorationId decorationId;
		public FacingId facing;
		public Vector3 position = Vector3.zero;
	}

	public StagePatternId parentPattern;

	/// <summary>
	/// Key in the theme lookup and in the per-pattern lists, so it must be unique.
	/// </summary>
	public string idHash						= string.Empty;
	public DecorationData[] decorationArray		= new DecorationData[0];
}
