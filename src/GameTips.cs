using UnityEngine;

[System.Serializable]
public class GameTips
{
	public string[] gameloadingTips;

	public static string GetRandomTips(GameTipsType gameTipsType)
	{
		string output = string.Empty;

		// A fresh generator per call; calls in quick succession can pick the same tip.
		System.Random random = new System.Random ();
		switch(gameTipsType)
		{
			case GameTipsType.GAME_LOADING:
			{
				// Throws if the tip list is empty or null; the chosen key is passed through
				// translation.
				output = RSProductionData.Get().gameTips.gameloadingTips[ random.Next(RSProductionData.Get().gameTips.gameloadingTips.Length)];
				break;
			}
		}
		return Translate.T(output);
	}
}
