/*
 * Tracks a user's talent points as two maps from talentId to points: savedTalentDict holds the
 * committed state and currentTalentDict the edited one. Save and Revert copy between the maps, and
 * isDifferent compares them. Adding a point checks free points, a prerequisite talent's level and
 * the points spent in the talent's type. Removals are tested on a throwaway manager, whose copy is
 * changed and replayed point by point through isValid. After each change talentDataDict is rebuilt
 * so its UserTalent objects reflect the new state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Data;

public class UserTalentManager 
{
	private Data.BaseUser baseUser;
	
	/// <summary>
	/// The constructor copies the given map into both maps, so they start equal.
	/// </summary>
	private Dictionary<int, int> savedTalentDict = new Dictionary<int, int>();
	private Dictionary<int, int> currentTalentDict = new Dictionary<int, int>();
	public Dictionary<int, Data.Talent> talentDataDict = new Dictionary<int, Data.Talent>();

	public int requiredLevel = 11;
	
	public UserTalentManager (Data.BaseUser baseUser, Dictionary<int, int> currentDict)
	{
		this.baseUser = baseUser;
		foreach(KeyValuePair<int, int> p in currentDict)
		{
			savedTalentDict.Add(p.Key, p.Value);
			currentTalentDict.Add(p.Key, p.Value);
		}
		
		UpdateTalentData();
	}
	
	public bool isAvailable
	{
		get
		{
			return true;
		}
	}
	
	public int pointsTotal
	{
		get
		{
			if (!isAvailable)
				return 0;
			// Five points plus one per two levels, capped at 20: level 9 gives 5 + 4 = 9, and
			// level 30 or more gives 20.
			return Mathf.Clamp(5 + Mathf.FloorToInt(baseUser.gameLevel.level / 2.0f), 0, 20);
		}
	}
	
	public int pointsLeft
	{
		get
		{
			// Clamped at zero, so if used points exceed the total the player simply has none left.
			return Mathf.Max(pointsTotal - pointsUsed, 0);
		}
	}
	
	public bool havePointLeft
	{
		get
		{
			return pointsLeft > 0;
		}
	}
		
	public int pointsUsed
	{
		get
		{
			int sum = 0;
			foreach(KeyValuePair<int, int> p in currentTalentDict)
			{
				sum += p.Value;
			}
			return sum;
		}
	}

	void UpdateTalentData ()
	{
		// A fresh UserTalent is built from this manager for every preset, so entries reflect the
		// state at rebuild time only.
		talentDataDict = new Dictionary<int, Talent>();
		foreach(var preset in RSProductionData.Get().talentPresets)
		{
			talentDataDict.Add(preset.id, GetTalent(preset.id));
		}
	} 
	
	public int GetCurrentLevel (int talentId)
	{
		if (currentTalentDict.ContainsKey(talentId))
			return currentTalentDict[talentId];
		return 0;
	}
	
	public Data.UserTalent GetTalent (int talentId)
	{
		return new UserTalent(this, talentId);
	}
		
	public bool isValid()
	{
		// Rebuilds currentTalentDict from savedTalentDict, so calling this replaces the current
		// allocation; at the first failed point it returns with the map only partly rebuilt.
		currentTalentDict = new Dictionary<int, int>();
		// Clone savedTalentDict into a List
		List<Temp> tempList = new List<Temp>();
		foreach(KeyValuePair<int, int> p in savedTalentDict)
		{
			Temp newTemp = new Temp();
			newTemp.talentId = p.Key;
			newTemp.pointAdded = p.Value;
			tempList.Add(newTemp);
		}
		// Points are replayed in ascending talent id, one at a time through AddPointTo, so each
		// point must meet its requirements using only what lower ids and earlier points have
		// added.
		tempList.Sort((x, y) => { return x.talentId.CompareTo(y.talentId);} );
		foreach(Temp temp in tempList)
		{
			for (int i = 0 ; i < temp.pointAdded ; ++i)
				if (!AddPointTo(temp.talentId))
					return false;
		}
		return true;
	}

	public bool canRemovePoint (int talentId)
	{
		if (!currentTalentDict.ContainsKey(talentId) || currentTalentDict[talentId] <= 0)
			return false;
		
		// Create test UserTalentManager based on exist manager
		UserTalentManager testingManager = new UserTalentManager(baseUser, currentTalentDict);
		// Testing, 
		if (testingManager.currentTalentDict.ContainsKey(talentId))
		{
			// Both maps are changed because isValid replays savedTalentDict, not
			// currentTalentDict.
			testingManager.currentTalentDict[talentId]--;
			testingManager.savedTalentDict[talentId]--;
			if (testingManager.currentTalentDict[talentId] <= 0)
			{
				testingManager.currentTalentDict.Remove(talentId);
				testingManager.savedTalentDict.Remove(talentId);
			}
		}
		// if all ok, point is remove and manager instance become invalid
		return testingManager.isValid();		
	}
	
	public bool canResetPoint (int talentId)
	{
		if (!currentTalentDict.ContainsKey(talentId) || currentTalentDict[talentId] <= 0)
		{
			return false;
		}
		
		// Clone currentTalentDict
		UserTalentManager testingManager = new UserTalentManager(baseUser, currentTalentDict);
		if (testingManager.currentTalentDict.ContainsKey(talentId))
		{
			testingManager.currentTalentDict.Remove(talentId);
			testingManager.savedTalentDict.Remove(talentId);
		}
		return testingManager.isValid();		
	}

	public bool isFulfillRequirement_OtherTalent (int talentId)
	{
		Data.UserTalent talentData = new Data.UserTalent(this, talentId);
		if (!talentData.isRequireOtherTalent)
			return true;
		
		var requiredTalentCurrentLevel = GetCurrentLevel(talentData.talentRequiredId);
		// A talent needing 3 points in talent 12 passes once GetCurrentLevel(12) is 3 or more.
		if (requiredTalentCurrentLevel >= talentData.talentRequiredPoint)
			return true;

		return false;		
		
	}
	
	public bool isFulfillRequirement_TypePoint (int talentId)
	{
		Data.UserTalent talentData = new Data.UserTalent(this, talentId);
		var talentType = talentData.type;

		var includedPoint = GetTypeUsedPoints(talentType);
		var requiredPoint = talentData.typeRequiredPoint;

		return includedPoint >= requiredPoint;
	}
	
	/// <summary>
	/// Determines whether this instance is fulfill requirement for the specified talentId.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is fulfill requirement the specified talentId; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='talentId'>
	/// Talent identifier.
	/// </param>
	public bool isFulfillRequirement (int talentId)
	{
		// Checks run in order and stop at the first failure: a free point, then the prerequisite,
		// then the type total.
		if (!havePointLeft)
			return false;
		if (!isFulfillRequirement_OtherTalent(talentId))
			return false;
		if (!isFulfillRequirement_TypePoint(talentId))
			return false;
		
		return true;
	}
	
	public int GetTypeUsedPoints (Talent.Type talentType) 
	{
		int sum = 0;
		
		foreach(KeyValuePair<int, int> p in currentTalentDict)
		{
			// Every key in the current map must exist in talentPresetDict, or the indexer throws.
			if (RSProductionData.Get().talentPresetDict[p.Key].type == talentType)
				sum += p.Value;		
		}
		return sum;
	}

	public bool AddPointTo (int talentId)
	{
		Data.UserTalent talentData = new Data.UserTalent(this, talentId);
		if (talentData.isMax)
			return false;
		if (!isFulfillRequirement(talentId))
			return false;
		
		if (currentTalentDict.ContainsKey(talentData.id))
		{
			currentTalentDict[talentData.id] = talentData.currentLevel + 1;
		} else {
			currentTalentDict.Add(talentData.id, 1);
		}
		
		UpdateTalentData();
		
		return true;
	}

	public bool ResetPointFor (int talentId)
	{
		Data.UserTalent talentData = new Data.UserTalent(this, talentId);
		// Requires a learnt talent and an allocation that stays valid without it; then all its
		// points are removed at once.
		if (!talentData.isLearnt)
			return false;

		if (!canResetPoint(talentId))
			return false;
		
		if (currentTalentDict.ContainsKey(talentId))
		{
			currentTalentDict.Remove(talentId);
		}
		UpdateTalentData();
		return true;
	}

	public bool RemovePointFrom (int talentId)
	{
		Data.UserTalent talentData = new Data.UserTalent(this, talentId);
		if (!talentData.isLearnt)
			return false;
		
		if (!canRemovePoint(talentId))
			return false;
		
		if (currentTalentDict.ContainsKey(talentId))
		{
			currentTalentDict[talentId] = talentData.currentLevel - 1;
			// The entry is removed at zero so that an empty talent does not count as a difference
			// in isDifferent.
			if (currentTalentDict[talentId] <= 0)
			{
				currentTalentDict.Remove(talentId);
			}
		}
		
		UpdateTalentData();

		return true;
	}
		
	public bool ResetAll ()
	{
		// Clears only the edited map; savedTalentDict is kept, so Revert can restore it.
		currentTalentDict = new Dictionary<int, int>();
		UpdateTalentData();
		return true;
	}
	
	public void Revert ()
	{
		if (isDifferent)
		{
			currentTalentDict = new Dictionary<int, int>();
			foreach(KeyValuePair<int, int> p in savedTalentDict)
			{
				currentTalentDict.Add(p.Key, p.Value);
			}
			UpdateTalentData();
		}
	}
	
	public void Save ()
	{
		if (isDifferent)
		{
			savedTalentDict = new Dictionary<int, int>();
			foreach(KeyValuePair<int, int> p in currentTalentDict)
			{
				savedTalentDict.Add(p.Key, p.Value);
			}
			UpdateTalentData();
		}
	}
	
	public string ToString ()
	{
		List<string> recordList = new List<string>();
		foreach(KeyValuePair<int, int> p in currentTalentDict)
		{
			// Writes id:points pairs joined by commas in the map's enumeration order, skipping
			// non-positive values; {3: 2, 7: 1} gives "3:2,7:1".
			if (p.Value > 0)
				recordList.Add(p.Key + ":" + p.Value);
		}
		
		return string.Join(",", recordList.ToArray());
	}
	
	public void ApplyFromString (string talentString)
	{
		currentTalentDict = new Dictionary<int, int>();
		
		var stringArray = talentString.Split(',');
		foreach(var part in stringArray)
		{
			var pairStr = part.Split(':');
			// Malformed parts and non-numeric values are skipped, so an empty string yields an
			// empty map; a repeated id makes Dictionary.Add throw.
			if (pairStr != null && pairStr.Length == 2)
			{
				int idInt = 0; int value = 0;
				if (int.TryParse(pairStr[0], out idInt) && int.TryParse(pairStr[1], out value))
				{
					currentTalentDict.Add(idInt, value);
				}
			}
		}
		
		// Saving at once makes the parsed allocation the committed state, so isDifferent is false
		// afterwards.
		Save();
	}
	
	public bool isDifferent
	{
		get
		{
			if (currentTalentDict.Count != savedTalentDict.Count)
				return true;
			
			// So sánh giá trị của key
			if (currentTalentDict.Keys.Except( savedTalentDict.Keys ).Any())
				return true;
			
			if (savedTalentDict.Keys.Except( currentTalentDict.Keys ).Any())
				return true;
			
			foreach(KeyValuePair<int, int> p in currentTalentDict)
			{
				if (p.Value != savedTalentDict[p.Key])
					return true;
			}
			
			return false;
		}
	}

	public class Temp 
	{
		public int talentId;
		public int pointAdded;
	}
}
