/*
 * Derives a player level and the progress within it from accumulated experience, using the
 * Game.database tables. The level is fixed once in the constructor, while the progress values are
 * recomputed on each read.
 */
using UnityEngine;
using System.Linq;
using System;

public class GameLevel {
	private int _accumlateExp;
	private int _level = -1;

	public GameLevel (int accumlateExp)
	{
		this.accumlateExp = accumlateExp;
		CalculateLevel();
	}
	
	public bool isMaxLevel
	{
		get
		{
			return level == maxLevel;
		}
	}
	
	public int accumlateExp {
		get {
			return Mathf.Clamp(_accumlateExp, 0, maxAccumlateExp);
		}
		protected set {
			_accumlateExp = value;
		}
	}

	public int maxAccumlateExp
	{
		get   
		{
			return Game.database.maxExp;
		}
	}
	
	public int maxLevel
	{
		get
		{
			return Game.database.exp.Count() - 1;
		}
	}
	
	public int level
	{
		get   
		{
			return Mathf.Clamp(_level, 1, maxLevel);
		}
	}
	
	public string levelString
	{
		get
		{
			return "Lv." + level;
		}
	}
	
	public int thisLevelExp
	{
		get   
		{
			// At max level both progress values are 1, so the bar reads full.
			if (isMaxLevel)
				return 1;
			
			return accumlateExp - Game.database.accumlateExp[level];
		}
	}

	public int thisLevelMaxExp
	{
		get   
		{
			if (isMaxLevel)
				return 1;
			// With thresholds 0, 0, 100, 300, level 2 spans 300 − 100 = 200, so an exp of 150
			// gives 50/200, a progress of 0.25.
			return Game.database.accumlateExp[level+1] - Game.database.accumlateExp[level];
		}
	}
	
	public float expPrecent
	{
		get   
		{
			return (float)thisLevelExp / (float)thisLevelMaxExp;
		}
	}
	
	public string expPrecentString
	{
		get   
		{
			return Common.Round(expPrecent*100, 2) + "%";
		}
	}
	
	void CalculateLevel ()
	{
		_level = 0;
		// Keeps the last index whose threshold the experience reaches, so with thresholds 0, 0,
		// 100, 300 an exp of 150 gives level 2.
		for (int i = 0 ; i < Game.database.accumlateExp.Count() ; i++)
		{
			if (accumlateExp >= Game.database.accumlateExp[i])
				_level = i;
		}
	}
}
