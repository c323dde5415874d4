using UnityEngine;

[System.Serializable]
public class JewelConfig 
{
	[System.Serializable]
	public class Jewel
	{
		public string name; 
		public string[] itemTextures = new string[5];
	}

	[System.Serializable]
	public class JewelType
	{
		public string name;
		public string borderTexture;
		public string iconTexture;
	}

	public float mineGemPerSecond = 0f;
	public int[] mineSlotPrice = new int[4];

	/// <summary>
	/// Parallel to mineCost by index; both arrays must stay the same length.
	/// </summary>
	public int[] mineTime = new int[]{ 43200, 0, 259200 }; // 12hr, 0hr, 3day
	public int[] mineCost = new int[]{ 50000, 50, 1 };

	public Jewel[] jewels = new Jewel[4];
	public JewelType[] jewelTypes = new JewelType[5];
}
