using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// Editor-side jewel setup that holds texture references and converts to the serializable
/// production form.
/// </summary>
public class DevJewelConfig : ScriptableObject {

	public int[] mineSlotPrice = new int[4];

	[System.Serializable]
	public class Jewel
	{
		public string name; 
		public Texture2D[] itemTextures = new Texture2D[5];
	}

	[System.Serializable]
	public class JewelType
	{
		public string name;
		public Texture2D borderTexture	= null;
		public Texture2D iconTexture	= null;
	}

	public Jewel[] jewels = new Jewel[4];
	public JewelType[] jewelTypes = new JewelType[5];

	/// <summary>
	/// Copies the price array by reference, so later edits to either config affect both.
	/// </summary>
	public JewelConfig CastToProduction()
	{
		JewelConfig outputConfig = new JewelConfig ();
		outputConfig.mineSlotPrice = mineSlotPrice;

		outputConfig.jewels = new JewelConfig.Jewel[jewels.Length];
		for (int i = 0; i < jewels.Length; i++) 
		{
			Jewel currentJewel = jewels[i];
			JewelConfig.Jewel newJewel = new JewelConfig.Jewel();
			newJewel.name = currentJewel.name;
			// Textures become their asset names; a missing texture becomes an empty string rather
			// than null.
			newJewel.itemTextures = new string[currentJewel.itemTextures.Length];
			for (int j = 0; j < currentJewel.itemTextures.Length; j++)
			{
				newJewel.itemTextures[j] = currentJewel.itemTextures[j] != null ? currentJewel.itemTextures[j].name : string.Empty;
			}
			outputConfig.jewels[i] = newJewel;
		}

		outputConfig.jewelTypes = new JewelConfig.JewelType[jewelTypes.Length];
		for (int m = 0; m < jewelTypes.Length; m++)
		{
			JewelConfig.JewelType newJewelType = new JewelConfig.JewelType();
			// A null element in jewels or jewelTypes throws here.
			newJewelType.name = jewelTypes[m].name;
			newJewelType.borderTexture = jewelTypes[m].borderTexture != null ? jewelTypes[m].borderTexture.name : string.Empty;
			newJewelType.iconTexture = jewelTypes[m].iconTexture != null ? jewelTypes[m].iconTexture.name : string.Empty;
			outputConfig.jewelTypes[m] = newJewelType;
		}

		return outputConfig;
	}
}
