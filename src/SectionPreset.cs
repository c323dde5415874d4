using UnityEngine;

[System.Serializable]
public class SectionPreset 
{
	[System.Serializable]
	public class PatternData
	{
		public StagePatternId patternId;
		public Vector3 position				= Vector3.zero;
		/// <summary>
		/// Theme ids list specific themes for the pattern.
		/// </summary>
		public bool isRandomAllStyle		= true;
		public string[] themePresetIds		= new string[0];
	}

	[System.Serializable]
	public class SpecialData
	{
		public StageSpecialId specialId;
		public GemMakerData gemMakerData		= null;
		public Vector3 position					= Vector3.zero;
	}

	[System.Serializable]
	public class ObstructData
	{
		public StageObstructId obstructId;
		public Vector3 position				= Vector3.zero;
		public Vector3 rotation				= Vector3.zero;
	}

	/// <summary>
	/// Unique per section; duplicates stop the data from loading.
	/// </summary>
	public StageSectionId stageSectionId;
	public GamePlayZoomType zoomType;
	public PatternData[] patternDataArray;
	public SpecialData[] specialDataArray;
	public ObstructData[] obstructDataArray;
	public Vector2 endPoint		= Vector2.zero;
}
