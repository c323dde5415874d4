using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A league standing. The tier comes from the season's peak points; the next step from the
	/// current points. A running promotion series arrives as "r1,r2,r3" of BO3Status numbers.
	/// </summary>
	public class Rank
	{
		/// <summary>
		/// Lowest points of each tier, WOOD first.
		/// </summary>
		public static List<int> rankScoresList = new List<int> { 1, 1000, 2000, 3000, 4000, 4500 };

		static readonly string[] tierKeys = { "wood", "bronze", "sliver", "gold", "platinum", "diamond" };
		static readonly string[] tierSprites = { "Wood", "Bronze", "Sliver", "Gold", "Platinum", "Diamond" };

		public int season;
		public int currentPoint;
		public int peakPoint;
		public string groupName = string.Empty;
		List<BO3Status> bo3 = new List<BO3Status>();

		public Rank (int season, int currentPoint, int peakPoint)
		{
			this.season = season;
			this.currentPoint = currentPoint;
			this.peakPoint = peakPoint;
		}

		public Rank (ApiJson.GameApi.BaseUser.UserRank json) : this(json.season, json.currentPoint, json.peakPoint)
		{
			groupName = json.groupObject;
			if (!string.IsNullOrEmpty(json.bo3Object))
				bo3 = json.bo3Object.Split(',').Select(s => { int v; int.TryParse(s, out v); return (BO3Status)v; }).ToList();
		}

		/// <summary>
		/// RankType holds BRONZE_END (no points yet, so nothing to show), then the tiers.
		/// </summary>
		const int firstTierType = (int)RankType.BRONZE_END + 1;

		public static RankType GetRankFullTypeByIndex (int index)
		{
			// Indexes outside 0..5 are clamped, then moved past BRONZE_END.
			return (RankType)(firstTierType + Mathf.Clamp(index, 0, rankScoresList.Count - 1));
		}

		public static string GetRankFullName (RankType rankType)
		{
			// Out-of-range types are clamped, so BRONZE_END reads as wood.
			return Translate.T("league.tier." + tierKeys[Mathf.Clamp((int)rankType - firstTierType, 0, tierKeys.Length - 1)]);
		}

		/// <summary>
		/// A peak of 2500 gives index 2. A peak of 0 matches nothing (-1) and is raised to 0.
		/// </summary>
		int tierIndex { get { return Mathf.Max(0, rankScoresList.FindLastIndex(p => peakPoint >= p)); } }

		public RankTier tier { get { return (RankTier)tierIndex; } }

		public RankType fullType { get { return isInRank ? GetRankFullTypeByIndex(tierIndex) : RankType.BRONZE_END; } }

		public string fullName { get { return GetRankFullName(fullType); } }

		public string tierName { get { return fullName; } }

		/// <summary>
		/// The tier's point range, e.g. "1000-1999".
		/// </summary>
		public string divisionName
		{
			get
			{
				int i = tierIndex;
				// The top tier has no upper bound and shows "4500+".
				string range = rankScoresList[i] + (i + 1 < rankScoresList.Count ? "-" + (rankScoresList[i + 1] - 1) : "+");
				return Translate.T("ui.league.points", "@point", range);
			}
		}

		public string groupName2Lines { get { return fullName + "\n" + groupName; } }

		public string rankScoreText { get { return Common.NumberText(currentPoint); } }

		public bool isInRank { get { return peakPoint > 0; } }

		public int nextRankIndex { get { return Mathf.Min(tierIndex + 1, rankScoresList.Count - 1); } }

		/// <summary>
		/// The tier comes from peak points, but the gap comes from current points. Peak 2500 with
		/// current 1800 gives 3000 - 1800 = 1200. At the top tier it is measured to its own floor,
		/// never below 0.
		/// </summary>
		public int nextRankRequiredPoint { get { return Mathf.Max(0, rankScoresList[nextRankIndex] - currentPoint); } }

		public RankMode currentRankMode
		{
			get
			{
				if (!isInRank)
					return RankMode.UNRANK;
				// A running series wins over the tier checks.
				if (bo3.Count > 0)
					return RankMode.CURRENT_BO3;
				if (tierIndex == rankScoresList.Count - 1)
					return RankMode.PEAK_RANK;
				// Platinum and diamond are reached through a best-of-three series.
				if (nextRankIndex >= (int)RankTier.PLATINUM)
					return RankMode.BO3_RANK;
				return RankMode.NORMAL_RANK;
			}
		}

		public BO3Status bo3_1 { get { return bo3.Count > 0 ? bo3[0] : BO3Status.STANDYBY; } }

		public int bo3Wins { get { return bo3.Count(s => s == BO3Status.WIN); } }

		public int bo3Loses { get { return bo3.Count(s => s == BO3Status.LOSE); } }

		/// <summary>
		/// tierIndex is always within 0..5, so these indexes stay in range.
		/// </summary>
		public string bigIconPanel_SpriteName { get { return "Rank" + tierSprites[tierIndex]; } }

		public string bigIconDivision_SpriteName { get { return "Rank" + tierSprites[tierIndex] + "Mark"; } }

		public string smallIconPanel_SpriteName { get { return bigIconPanel_SpriteName + "Small"; } }

		public string smallIconDivision_SpriteName { get { return bigIconDivision_SpriteName + "Small"; } }

		public Color division_SpriteColor { get { return Color.white; } }
	}
}
