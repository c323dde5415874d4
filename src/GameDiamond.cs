/*
 * Wraps a diamond amount that rounds float input up and never reads below zero, with plain and
 * translated display strings.
 */
using UnityEngine;


public class GameDiamond {
	private int _diamond;	
	
	// Use this for initialization
	public GameDiamond (int diamond)
	{
		_diamond = diamond;
	}
	
	public GameDiamond (float diamond)
	{
		_diamond = Mathf.CeilToInt(diamond);
	}
		
	public string diamondString
	{
		get
		{
			return Common.NumberText(diamond);
		}
	}
	
	public string diamondStringFull
	{
		get
		{
			return Translate.T("ui.asset.diamond", new object[] {"@num", Common.NumberText(diamond)} );
		}
	}
	
	public int diamond
	{
		get
		{
			return Mathf.Max(_diamond, 0);
		}
	}
	
	/// <summary>
	/// Turns a duration into a cost at gemPerSecond, ignoring the sign and rounding up: 90 s at
	/// 0.01 per second gives 0.9, so the cost is 1.
	/// </summary>
	public static GameDiamond GetDiamondByTime (float second)
	{
		float needSecond = Mathf.Abs(second);
		
		float gemPerSec = RSProductionData.Get().configData.gemPerSecond;
		return new GameDiamond(needSecond * gemPerSec);
	}
}
