/*
 * Wraps a coin amount: a float is floored (12.9 becomes 12), reads never go below zero, and the
 * display strings use Common.NumberText with a G suffix or a translated reward text.
 */
using UnityEngine;

public class GameCoin {
	private int _coin;	
	
	// Use this for initialization
	public GameCoin (int coin)
	{
		_coin = coin;
	}
	
	public GameCoin (float coin)
	{
		_coin = Mathf.FloorToInt(coin);
	}
		
	public string coinString
	{
		get
		{
			return Common.NumberText(coin) + "G";
		}
	}
	
	public string coinStringFull
	{
		get
		{
			return Translate.T("ui.achievement.reward.type.coin", new object[] {"@num", Common.NumberText(coin)} );
		}
	}
	
	public int coin
	{
		get
		{
			return Mathf.Max(_coin, 0);
		}
	}
}
